/*
 * At Awake, gives each GenericObject a unique number from one static counter shared by every
 * instance, starting at 1, then runs the AwakeExtended hook that subclasses use for setup. It also
 * holds the indicator flags and colour.
 */
using UnityEngine;

namespace ZENVOVIK{
	public class GenericObject : MonoBehaviour {
		
		//STATICS
		private static int _INDEX=0;
		
		/// <summary>
		/// Stays -1 until Awake has run.
		/// </summary>
		private int specialIndex=-1;
		
		public bool debug;
		
		private bool indicatorForcedToDisable;
		
		private bool indicatorForcedToEnable;
		
		public bool indicatorEnabledEvenWithGameObjectDisabled = true;
		
		public Color indicatorColor = Color.white;
		
		private void Awake(){
			_INDEX ++;
			specialIndex = _INDEX;
			
			AwakeExtended();
		}
		
		protected virtual void AwakeExtended(){
			
		}
		
		public int SpecialIndex{
			get{
				return specialIndex;
			}
		}
		
		public bool IndicatorForcedToDisable{
			get{
				return indicatorForcedToDisable;
			}
			
			set{
				indicatorForcedToDisable = value;
			}
		}
		
		public bool IndicatorForcedToEnable{
			get{
				return indicatorForcedToEnable;
			}
			
			set{
				indicatorForcedToEnable = value;
			}
		}
	}
}
