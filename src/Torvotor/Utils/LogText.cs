/*
 * Shows the last three messages passed to Log, each prefixed with a running count, on a
 * TypogenicText fetched on first use.
 */
using UnityEngine;

namespace Torvotor.Utils
{
    public class LogText : MonoBehaviour
    {
        private int counter;
        private int currentIndex;
        private string[] logArray = new string[3];
        private TypogenicText typogenicText;

        private TypogenicText TextLabel
        {
            get
            {
                if (typogenicText == null)
                {
                    typogenicText = GetComponent<TypogenicText>();
                    // Slots that have not been filled yet become empty, so they show as blank
                    // lines.
                    logArray[0] = logArray[0] ?? string.Empty;
                    logArray[1] = logArray[1] ?? string.Empty;
                    logArray[2] = logArray[2] ?? string.Empty;
                }

                return typogenicText;
            }
        }

        public void Log(string text)
        {
            counter++;
            // Once all three slots are full, the lines shift up and the newest goes last. After
            // four calls the label reads entries 2., 3. and 4.
            if (currentIndex == 3)
            {
                logArray[0] = logArray[1];
                logArray[1] = logArray[2];
                logArray[2] = counter + ". " + text;
            }
            else
            {
                logArray[currentIndex] = counter + ". " + text;
                currentIndex++;
            }
            TextLabel.Text = logArray[0] + "\n" + logArray[1] + "\n" + logArray[2] + "\n";
        }
    }
}
