// Stand-in for UnityPlayer.UnitySendMessage, the way a Java plug-in answers the game: the message
// waits for the next frame, then goes by SendMessage to the active GameObject of that name.
using System.Collections.Generic;
using UnityEngine;

namespace AndroidPlugins
{
    public class UnityMessages : MonoBehaviour
    {
        private static UnityMessages pump;
        private readonly Queue<string[]> queue = new Queue<string[]>();

        // arg null: the message carries no argument.
        public static void Send(string objectName, string methodName, string arg)
        {
            if (pump == null)
            {
                GameObject holder = new GameObject("UnitySendMessage");
                Object.DontDestroyOnLoad(holder);
                pump = holder.AddComponent<UnityMessages>();
            }
            pump.queue.Enqueue(new string[] { objectName, methodName, arg });
        }

        private void Update()
        {
            // Messages sent while delivering wait for the next frame.
            for (int n = queue.Count; n > 0; n--)
            {
                string[] message = queue.Dequeue();
                GameObject receiver = GameObject.Find(message[0]);
                if (receiver == null)
                {
                    Debug.Log("SendMessage: object " + message[0] + " not found!");
                }
                else if (message[2] == null)
                {
                    receiver.SendMessage(message[1]);
                }
                else
                {
                    receiver.SendMessage(message[1], message[2]);
                }
            }
        }
    }
}
