using UnityEngine;

/// <summary>
/// Gives the scripts the live T of the scene; the cached one is looked up again once it has been
/// destroyed, and the result is null when the scene holds none.
/// </summary>
public class Singletone<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

	public static T instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = (T)Object.FindObjectOfType(typeof(T));
			}
			return _instance;
		}
	}
}
