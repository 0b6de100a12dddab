/*
 * Redeems a serial code with a remote service and applies the returned rewards to the hero state.
 * CheckCodeRequest posts the code as a form field with Unity's WWW and waits in WaitForRequest,
 * which updates the message text or hides the panel. checkCode sends the same POST synchronously.
 * Both pass the reply to tryToRead, which parses a JSON array of id and count pairs and sets
 * power-up states, slots or levels. It then shows the granted rewards through any RewardCodeInfo
 * and saves the hero. The endpoint comes from an environment variable, with a built-in fallback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Net;
using System.IO;
using System.Text;
using SimpleJSON;
using System.Collections.Generic;
using UnityEngine.UI;

public class SerialCodes : MonoBehaviour
{
    public const string IP = "http://code.example/site/serial";
    /// <summary>
    /// Read again on each access, so a change to the variable applies to the next request.
    /// </summary>
    public static string IP_HTTPS { get { return Environment.GetEnvironmentVariable("SERIAL_CODES_URL") ?? "https://serial.example/codes"; } }
    static string[] itemsIds
    {
        get
        {
            return new string[] { "pl.torvotor.dino.meat","pl.torvotor.dino.doublejump",
                                    "pl.torvotor.dino.toughskin","pl.torvotor.dino.slowmontion",
                                    "pl.torvotor.dino.indestructibility","pl.torvotor.dino.superpower",
                                    "pl.torvotor.dino.extralife","pl.torvotor.dino.suprisepack",
                                    "pl.torvotor.dino.additionallives","pl.torvotor.dino.meatmagnet",
                                    "pl.torvotor.dino.scorebooster","pl.torvotor.dino.extrapower",
        							"pl.torvotor.dino.fearlesskiller", "pl.torvotor.dino.unbeatablesprinter",
        							"pl.torvotor.dino.disableads" };
        }
    }

    static Dictionary<string, int> rewards = new Dictionary<string, int>()
    {                   
            { "pl.torvotor.dino.meat", 500 },
            { "pl.torvotor.dino.doublejump", 3600 },
            { "pl.torvotor.dino.toughskin", 1800 },
            { "pl.torvotor.dino.slowmontion", 3600*24*7 },
            { "pl.torvotor.dino.timeslow", 3600*24},
            { "pl.torvotor.dino.indestructibility", 5 },
            { "pl.torvotor.dino.superpower", 5 },
            { "pl.torvotor.dino.extralife", 1 },
            { "pl.torvotor.dino.suprisepack", 1 },
            { "pl.torvotor.dino.additionallives", 2 },
            { "pl.torvotor.dino.meatmagnet", 3600 },                       
            { "pl.torvotor.dino.scorebooster", 3600 },
            { "pl.torvotor.dino.extrapower", 3600*24 },
        };
    public static bool checkCode(string code)
    {
        HttpWebRequest wr = (HttpWebRequest)WebRequest.Create( IP_HTTPS );
        // A null code is sent as empty; the value is percent-escaped for the form body, so ASCII
        // encoding covers all of it.
        string postData = "code=" + Uri.EscapeDataString(code ?? string.Empty);
        byte[] send = Encoding.ASCII.GetBytes(postData);
        wr.Method = "POST";
        wr.ContentType = "application/x-www-form-urlencoded";
        wr.ContentLength = send.Length;
        // The body is written and its stream closed before GetResponse, which blocks until the
        // server answers and throws on HTTP error statuses.
        using (var sr = wr.GetRequestStream())
        {
            sr.Write(send, 0, send.Length);
        }
        HttpWebResponse response = (HttpWebResponse)wr.GetResponse();
        string fromWeb = new StreamReader(response.GetResponseStream()).ReadToEnd();

        // The result depends only on tryToRead, which returns false just when the body cannot be
        // parsed as JSON.
        return tryToRead(fromWeb);
    }

    public void CheckCodeRequest(string code)
    {
        WWWForm form = new WWWForm();
        form.AddField("code", code, Encoding.ASCII);
        WWW www = new WWW(IP_HTTPS, form);
        // The coroutine runs on this object, so the object must stay active until the reply
        // arrives.
        StartCoroutine(WaitForRequest(www));
    }

    private IEnumerator WaitForRequest(WWW www)
    {
        // Wait for download to complete
        yield return www;

        // On success any reply goes to tryToRead, and a false result, meaning unparseable text, is
        // reported as a wrong code.
        if (www.error == null)
        {
            if (tryToRead(www.text))
            {
                transform.Find("Canvas/Message").GetComponent<Text>().text = string.Empty;
                // A redeemed code clears the message and hides the whole panel.
                gameObject.SetActive(false);
            }
            else
            {
                transform.Find("Canvas/Message").GetComponent<Text>().text = "You have entered the wrong code";
            } 
            
        }
        else
        {
            // Network or HTTP failures only log and show a generic message; nothing is granted.
            Debug.Log("WWW Error: " + www.error);
            transform.Find("Canvas/Message").GetComponent<Text>().text = "Error";
        }
    }
    private static bool tryToRead(string response)
    {
        // JSON.Parse yields null for text it cannot parse. That is the only false result, so an
        // empty array still saves and returns true.
        var node = JSON.Parse(response);
        if (node == null)
        {
            return false;
        }
        int count;
        Dictionary<string, int> rewards = new Dictionary<string, int>();
        for (int i = 0; i < node.Count; i++)
        {
            count = 0;
            // Entries whose count is not an integer are skipped entirely; count is reset on each
            // pass.
            if (int.TryParse(node[i]["count"], out count))
            {
                switch (node[i]["id"])
                {
                    case "pl.torvotor.dino.meat":
                        GameManagerScript.Instance.heroGameState.AddSlotMeats(count);
                        break;
                    case "pl.torvotor.dino.doublejump":
                        // Toggle power-ups become unlimited for any positive count and off for
                        // zero or less, e.g. a count of 0 turns a power-up off.
                        GameManagerScript.Instance.heroGameState.doubleJumpState =
                                (count > 0) ? HeroGameState.PowerUpState.unlimited : HeroGameState.PowerUpState.off;
                        break;
                    case "pl.torvotor.dino.toughskin":
                        GameManagerScript.Instance.heroGameState.toughSkinState =
                                (count > 0) ? HeroGameState.PowerUpState.unlimited : HeroGameState.PowerUpState.off;
                        break;
                    case "pl.torvotor.dino.slowmontion":
                        GameManagerScript.Instance.heroGameState.timeSlowState =
                                (count > 0) ? HeroGameState.PowerUpState.unlimited : HeroGameState.PowerUpState.off;
                        break;
                    case "pl.torvotor.dino.indestructibility":
                        GameManagerScript.Instance.heroGameState.AddSlotIndestructibility(count);
                        break;
                    case "pl.torvotor.dino.superpower":
                        GameManagerScript.Instance.heroGameState.AddSlotSuperAttack(count);
                        break;
                    case "pl.torvotor.dino.extralife":
                        GameManagerScript.Instance.heroGameState.AddSlotExtraLife(count);
                        break;
                    case "pl.torvotor.dino.suprisepack":
                        GameManagerScript.Instance.heroGameState.AddLots(count);
                        break;
                    case "pl.torvotor.dino.additionallives":
                        // Adds 2 initial life points whatever the count.
                        GameManagerScript.Instance.heroGameState.addInitialLifePoint(2);
                        break;
                    case "pl.torvotor.dino.meatmagnet":
                        // Level rewards are capped at 8 and replace the level rather than adding
                        // to it, e.g. a count of 12 sets level 8.
                        GameManagerScript.Instance.heroGameState.magnetLevel = (count > 8) ? 8 : count;
                        break;
                    case "pl.torvotor.dino.scorebooster":
                        GameManagerScript.Instance.heroGameState.scoreBoosterLevel = (count > 8) ? 8 : count;
                        break;
                    case "pl.torvotor.dino.extrapower":
                        GameManagerScript.Instance.heroGameState.vsPowerLevel = (count > 8) ? 8 : count;
                        break;
					case "pl.torvotor.dino.fearlesskiller":
						GameManagerScript.Instance.heroGameState.fearlessKillerLevel = (count > 8) ? 8 : count;
						break;
					case "pl.torvotor.dino.unbeatablesprinter":
						GameManagerScript.Instance.heroGameState.unbeatableSprinterLevel = (count > 8) ? 8 : count;
						break;
					case "pl.torvotor.dino.disableads":
						// Any positive count turns ads off; zero or less turns them back on.
						GameManagerScript.Instance.heroGameState.isAdvertisementAllowed = (count > 0) ? false : true;
						break;
                    // Unknown ids change no state but, with a positive count, still reach the
                    // popup list.
                    default:
                        break;
                }

                // Only positive counts are shown. Dictionary.Add throws if the same id arrives
                // twice with a positive count, which ends the call before the save below.
                if (count > 0)
                {
                    rewards.Add(node[i]["id"].ToString(), count);
                }
            }
        }
        // Popups appear only if a RewardCodeInfo exists in the scene, and its coroutine runs on
        // that object.
        RewardCodeInfo info = FindObjectOfType<RewardCodeInfo>();
        if(info)
            info.StartCoroutine(info.ShowInfo(rewards));
        // One save covers every entry applied above.
        GameManagerScript.Instance.SaveHero();
        return true;
    }
}
