// Stand-in for the game's Android alert box (Java class <package>.AlertBox): prints the two-button
// dialog; the player presses the positive button, answered as _OnClickPositiveButton to the game
// object named for it.
using UnityEngine;

namespace AndroidPlugins
{
    public class AlertBox
    {
        private readonly string callbackObject;

        public AlertBox(string callbackObject)
        {
            this.callbackObject = callbackObject;
        }

        public void showAlertDialog(string title, string message, string positiveButtonText, string negativeButtonText)
        {
            Debug.Log("Android alert: " + title + " | " + message + " [" + positiveButtonText + "] [" + negativeButtonText + "] -> " + positiveButtonText);
            UnityMessages.Send(callbackObject, "_OnClickPositiveButton", null);
        }
    }
}
