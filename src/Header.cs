/*
 * Keeps a TypogenicText showing a title string, rewriting it on every title assignment and once in
 * Awake.
 */
using UnityEngine;
using DinoRunner;

public class Header : MonoBehaviour {

    private string _title;
    public string title { get { return _title; }
        set
        {
            _title = value;
            updateHeader();
        }
        }

    // UI 
    public TypogenicText headerTitle;

    void Awake()
    {
        updateHeader();
    }

    void updateHeader()
    {
        headerTitle.Text = _title;
    }
}
