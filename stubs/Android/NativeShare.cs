// Stand-in for the native share plug-in (Java class ralvetro.com.nativeshare.NativeShare): the
// share sheet's result is kept under persistentDataPath/shared/: title.txt, text.txt and image.png
// (the PNG handed over as base64), and a line is printed.
using System;
using System.IO;
using UnityEngine;

namespace AndroidPlugins
{
    public class NativeShare
    {
        public void shareImage(string title, string message, string imageBase64)
        {
            string folder = Path.Combine(Application.persistentDataPath, "shared");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "title.txt"), title);
            File.WriteAllText(Path.Combine(folder, "text.txt"), message);
            string image = Path.Combine(folder, "image.png");
            File.WriteAllBytes(image, Convert.FromBase64String(imageBase64));
            Debug.Log("Share: " + title + " | " + message + " | " + image);
        }
    }
}
