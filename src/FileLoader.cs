/*
 * Reads text files from StreamingAssets, DES-decrypts them and splits them into lines at CRLF.
 * CachedFiles preloads a list of files one after another through coroutines and stores their lines
 * in the static cache. LoadFileLines returns the cached entry when a file was preloaded; otherwise
 * it fetches synchronously and does not cache the result. Both paths key the cache by the full
 * StreamingAssets URL, so a path preloaded once is found later.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;

public class FileLoader
{
    /// <summary>
    /// Maps a full StreamingAssets URL to its decrypted lines; only the coroutine preload writes to
    /// it.
    /// </summary>
    public static Dictionary<string, string[]> cachedFiles = new Dictionary<string, string[]>();

    #region-- WWW提前缓存 --
    public static void CachedFiles(MonoBehaviour behavior, List<string> filePathList, Action callback)
    {
        // With nothing to load, the preload has ended at once.
        if (filePathList.Count == 0)
        {
            callback();
            return;
        }
        CachedFile(behavior, filePathList, 0, callback);

    }

    /// <summary>
    /// The completion callback of each file starts the next index. Files therefore load strictly in
    /// order, and the caller's callback runs once, after the last file.
    /// </summary>
    private static void CachedFile(MonoBehaviour behavior, List<string> filePathList, int index, Action callback)
    {
        behavior.StartCoroutine(CachedFile(filePathList[index], () =>
        {
            if (index == filePathList.Count - 1)
            {
                callback();
            }
            else
            {
                CachedFile(behavior, filePathList, index + 1, callback);
            }
        }));
    }

    private static IEnumerator CachedFile(string filePath, Action callback)
    {
        string url = Application.streamingAssetsPath + "/" + filePath;
        WWW www = new WWW(url);
        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            // The exception ends this coroutine before its callback runs, so the chain stops and
            // the CachedFiles callback is never called.
            throw new Exception("加载资源(" + url + ")出错！" + www.error);
        }

        if (www.isDone)
        {
            // Decrypted as LoadFileLines does, which returns cached entries as they are.
            cachedFiles[url] = System.Text.Encoding.UTF8.GetString(DesDecrypt(www.bytes)).Split(new string[] { "\r\n" }, StringSplitOptions.None);
        }
        callback();
    }
    #endregion

    public static string[] LoadFileLines(string filePath)
    {
        string url = Application.streamingAssetsPath + "/" + filePath;

        if (cachedFiles.ContainsKey(url))
        {
            return cachedFiles[url];
        }

        WWW www = new WWW(url);
        // Spins until the download finishes, blocking the calling thread the whole time.
        while (!www.isDone)
        {
        }

        string[] result = null;

        byte[] datas = DesDecrypt(www.bytes);
        www.Dispose();
        string content = System.Text.Encoding.UTF8.GetString(datas);

        // Only CRLF separates lines, so a file using bare LF line ends comes back as a single
        // element.
        result = content.Split(new string[] { "\r\n" }, StringSplitOptions.None);

        return result;
    }

    /// <summary>
    /// Same decrypt-and-split as LoadFileLines, but reads a local file path through
    /// File.ReadAllBytes and bypasses the cache.
    /// </summary>
    private static string[] GetDecryptedFileLines(string url)
    {
        string[] result = null;
        byte[] datas = DesDecrypt(File.ReadAllBytes(url));
        string content = System.Text.Encoding.UTF8.GetString(datas);

        result = content.Split(new string[] { "\r\n" }, StringSplitOptions.None);
        return result;

    }

    /// <summary>
    /// Decrypts with DES using the fixed key and IV below. An empty buffer, or any exception during
    /// decryption such as bad padding, returns the input bytes unchanged instead of throwing.
    /// </summary>
    public static byte[] DesDecrypt(byte[] buffer)
    {
        byte[] key = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 }; // placeholder
        byte[] iv = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 }; // placeholder
        if (buffer.Length > 0)
        {
            try
            {
                DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
                using (MemoryStream stream = new MemoryStream())
                {
                    using (CryptoStream stream2 = new CryptoStream(stream, provider.CreateDecryptor(key, iv), CryptoStreamMode.Write))
                    {
                        stream2.Write(buffer, 0, buffer.Length);
                        // FlushFinalBlock decrypts the last block and removes padding; the bytes
                        // are read before the streams are disposed.
                        stream2.FlushFinalBlock();
                        buffer = stream.ToArray();
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        return buffer;
    }

}
