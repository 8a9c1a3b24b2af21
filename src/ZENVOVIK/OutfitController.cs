/*
 * Finds a renderer under the child H_DDS_CrowdRes, or under H_DDS_LowRes if that is absent. Each
 * frame it assigns the current outfit material from OutfitManager, and does nothing while either
 * the manager or the renderer is missing.
 */
using UnityEngine;

namespace ZENVOVIK
{
	public class OutfitController : MonoBehaviour
	{
		private Renderer H_DDS_CrowdResRenderer;

		void Start () 
		{
			Transform H_DDS_CrowdRes = BasicFunctions.GetTransformInChildsByName (transform, "H_DDS_CrowdRes");
			
			if(!H_DDS_CrowdRes)
			{
				H_DDS_CrowdRes = BasicFunctions.GetTransformInChildsByName (transform, "H_DDS_LowRes");
			}

			if(H_DDS_CrowdRes)
			{
				H_DDS_CrowdResRenderer = H_DDS_CrowdRes.GetComponent<Renderer>();
			}
		}

		void Update()
		{
			if(OutfitManager.OUTFIT_MANAGER && H_DDS_CrowdResRenderer)
			{
				// Reassigned every frame, so an outfit change shows up without any notification.
				H_DDS_CrowdResRenderer.material = OutfitManager.OUTFIT_MANAGER.GetActualOutfitMaterial();
			}
		}
	}
}
