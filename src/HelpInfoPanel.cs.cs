/*
 * Fills a help panel's title and body from the "title" and "info" fields of one JSON entry,
 * skipping either text if it is unassigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpInfoPanel : MonoBehaviour
{
    public Text titleText;
    public Text infoText;
    public Text clickText;
    
    public void SetData(JSONObject data) 
    {
        if (titleText != null)
        {
            titleText.text = data["title"].str;
        }
        
        if (infoText != null)
        {
            infoText.text = data["info"].str;
        }
    }
}
