using UnityEngine;

/// <summary>
/// On each ring: makes this ring's sky the one the main camera shows.
/// </summary>
public class RingSkybox : MonoBehaviour
{
	public Material skyBox;

	public void changeSkyBoxMaterial()
	{
		Camera.main.GetComponent<Skybox>().material = skyBox;
	}
}
