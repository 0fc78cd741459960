using UnityEngine;
using UnityEngine.UI;

public class LinkOpener : MonoBehaviour
{//This is what will be used to make a hyperlink button. Simply link an onclick to the OpenLink event. Put a string value in indicating the website address.
    /// <summary>
    /// Passes the string unchanged to Application.OpenURL; nothing here checks it.
    /// </summary>
    public void OpenLink (string link)
    {
        Application.OpenURL(link);
    }
}
