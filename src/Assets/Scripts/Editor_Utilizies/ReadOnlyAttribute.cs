using UnityEngine;

/// <summary>
/// Read-Only property attribute
/// </summary>
public class ReadOnlyAttribute : PropertyAttribute
{ }
