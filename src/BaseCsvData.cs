/*
 * Root of all CSV row types: an integer ID plus shallow copying.
 */
using UnityEngine;
using System;

public class BaseCsvData : ICloneable
{
    public int ID { get; set; }

    public object Clone()
    {
        return MemberwiseClone();
    }
}
