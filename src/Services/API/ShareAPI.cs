/*
 * Encodes a texture to PNG and converts the bytes to a Base64 string. It then passes the title,
 * message and that string to a static shareImage method on an Android Java class, and the using
 * block disposes the class reference.
 */
using UnityEngine;
using System;

namespace Services.API
{
    public class ShareAPI
    {
        public static void ShareImage(string title, string message, Texture2D texture)
        {
            var bytes = texture.EncodeToPNG();
            string texDataString = Convert.ToBase64String(bytes);

            var nativeShare = new AndroidJavaClass("ralvetro.com.nativeshare.NativeShare");
            using (nativeShare)
            {
                nativeShare.CallStatic("shareImage", new string[] { title, message, texDataString });
            }
        }
    }
}
