/*
 * Holds shared library constants, such as a position 99999 units along every axis.
 */
using UnityEngine;

namespace ZENVOVIK {
	public class BasicDefines {
		
		public static string LIBRARY_VERSION = "1.1.2.5";
		
		public static string NOT_DEFINED = "NOT_DEFINED";
		public static Vector3 TOO_FAR_POSITION = 99999f*Vector3.one;
		
	}
}
