using UnityEngine;

/// <summary>
/// Inspector heading over a field (title, tooltip, colour, spacing); nothing at run time.
/// </summary>
public class CommentAttribute : PropertyAttribute
{
	public CommentAttribute(string title, string tooltip, string color, int space)
	{
	}
}

/// <summary>
/// Inspector colour for a field; nothing at run time.
/// </summary>
public class ColorizeAttribute : PropertyAttribute
{
	public ColorizeAttribute(string color, bool bold)
	{
	}
}
