/*
 * Holds an item's display name, price and description for the UI. At Start it finds its Image and
 * the weaponLaunchZone child, and joins the description lines into one text. SetFading changes
 * only the image's alpha.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace ZENVOVIK{
	public class GenericProperty : MonoBehaviour {
		
		//RUNTIME VARIABLES
		private Transform weaponLaunchZone;
		
		private Image image;
		
		//PROPERTIES
		public string fullName = "PROPERTY";
		public int price = 100;
		
		public List<string> descriptionTextList = new List<string>();
		
		private string descriptionText = string.Empty;
		
		private void Start () {
			image = GetComponent<Image>();
			weaponLaunchZone = BasicFunctions.GetTransformInChildsByName(transform, "weaponLaunchZone");
			
			//CREATING THE DESCRIPTION TEXT
			for(int i=0; i<descriptionTextList.Count; i++){
				descriptionText += descriptionTextList[i];
				if(i != descriptionTextList.Count - 1){
					descriptionText += "\n";
				}
			}
		}
		
		public void SetFading(float f){
			Color col = image.color;
			col.a = f;
			image.color = col;
		}
		
		public string DescriptionText{
			get{
				return descriptionText;
			}
		}
		
		public Transform GetActualWeaponLaunchZone(){
			return weaponLaunchZone;
		}
	}
}
