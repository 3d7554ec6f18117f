/*
 * Lets Unity serialize a DateTime by storing it as a round-trip "o" format string before saving
 * and parsing that string back after loading.
 */
using System;
using System.Globalization;
using UnityEngine;

[Serializable]
public class DateTimeSerializable : ISerializationCallbackReceiver
{

    public DateTime value;

    [SerializeField]
    string serialized_value;

    public DateTimeSerializable() { }
    public DateTimeSerializable(DateTime v)
    {
        value = v;
    }

    public void OnAfterDeserialize()
    {
        // RoundtripKind keeps the UTC, local or unspecified kind recorded in the string. A missing
        // or malformed string makes Parse throw.
        value = DateTime.Parse(serialized_value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
    }

    public void OnBeforeSerialize()
    {
        serialized_value = value.ToString("o", CultureInfo.InvariantCulture);
    }
}
