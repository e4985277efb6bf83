/*
 * Extension that counts every transform below this one by adding its direct children and recursing
 * into each child.
 */
using UnityEngine;

public static class TransformHelpers {
	
	
		public static int CountDecendants (this Transform transform) {
			
			int returnVal = transform.childCount;
			
			foreach(Transform t in transform) {
				
				returnVal +=  t.CountDecendants(); 
				
			}
			
			return returnVal;
			
		}
		
	
	
}
