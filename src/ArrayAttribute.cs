using UnityEngine;

/// <summary>
/// Inspector attribute written [Array] on the story data's lists; it changes how the inspector draws
/// them and nothing at run time.
/// </summary>
public class ArrayAttribute : PropertyAttribute {
}
