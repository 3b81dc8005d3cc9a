// Stand-in for the outside image-effect base script (ImageEffectBase): it gives its subclass a material
// made from its shader.
using UnityEngine;

public class ImageEffectBase : MonoBehaviour
{
	public Shader shader;
	Material m_Material;

	protected Material material => m_Material ?? (m_Material = new Material(shader));
}
