/*
 * Animates a water surface by scrolling its material textures each frame. It publishes itself
 * through MAIN_OCEAN, which stays null until Start runs, so other code can read the surface
 * height.
 */
using UnityEngine;

namespace ZENVOVIK
{
	public class Ocean : MonoBehaviour
	{
        	
		public static Ocean MAIN_OCEAN = null;
		private Vector2 offset = Vector2.zero;

	    private void Start()
	    {
	        MAIN_OCEAN = this;
	    }

	    public float Height
	    {
	        get { return transform.position.y; }
	    }

		// Update is called once per frame
		private void Update()
		{
			offset.x += 0.1f * Time.deltaTime;
			offset.y += 0.1f * Time.deltaTime;
			// The main texture scrolls opposite to the bump map at one hundredth of its speed.
			this.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", -0.01f * offset);
			this.GetComponent<Renderer>().material.SetTextureOffset("_BumpMap", offset);
		}
	}
}
