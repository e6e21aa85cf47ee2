using UnityEngine;

/// <summary>
/// On each ring: makes this ring's sky the one the main camera shows.
/// </summary>
public class RingSkybox : MonoBehaviour
{
	public Material skyBox;

	public void changeSkyBoxMaterial()
	{
		Skybox cameraSky = Camera.main.GetComponent<Skybox>();
		if (cameraSky == null)
		{
			cameraSky = Camera.main.gameObject.AddComponent<Skybox>();
		}
		cameraSky.material = skyBox;
	}
}
