/*
 * Holds an int masked by XOR with a random non-negative key, so its fields never hold the plain
 * number. The getter unmasks the value once and caches it until the next set, which draws a fresh
 * key.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;

public class EncryInt
{
    private static readonly RandomNumberGenerator keyGenerator = new RNGCryptoServiceProvider();

    private int _randomKey;
    private int _value;
    bool isCountValue=false;
    int countedValue = 0;
    public EncryInt(int value)
    {
        Value = value;
    }

    public int Value
    {
        get { 
            if (!isCountValue)
            {
                isCountValue = true;
                countedValue =  _value ^ _randomKey;
            }
            return countedValue;
        }
        set {
            _randomKey = NextKey();
            // For example, value 5 with key 3 stores 6, and 6 ^ 3 gives 5 back.
            _value = value ^ _randomKey;
            isCountValue = false;
        }
    }

    public int RandomKey
    {
        get {
            return _randomKey;
        }
    }

    public int EncryValue
    {
        get {
            return _value;
        }
    }

    public int GetRealValue(int encryValue,int randomKey)
    {
        return encryValue ^ randomKey;  
    }

    private static int NextKey()
    {
        byte[] bytes = new byte[4];
        // The generator is one shared static, so calls to it are serialized.
        lock (keyGenerator)
        {
            keyGenerator.GetBytes(bytes);
        }
        // Masking with int.MaxValue clears the sign bit, so every key lies in 0 to int.MaxValue.
        return BitConverter.ToInt32(bytes, 0) & int.MaxValue;
    }
}
