/*
 * Keeps a UITable laid out as its scroll panel changes. It repositions once at start, then on the
 * first ten panel changes before unsubscribing, and, for Japanese only, on drags whose vertical
 * delta exceeds 20.
 */
using UnityEngine;

[RequireComponent(typeof(UITable))]
public class NGUITableReposition : MonoBehaviour {
	
	
	UITable table;
	
	public UIPanel scrollPanel;
	
	int count = 0;
	// Use this for initialization
	void Start () {
	
		table = GetComponent<UITable>();
		
		
		UIEventListener.Get(scrollPanel.gameObject).onDrag += this.HandleTabelRefreshDrag;
		
		scrollPanel.onChange += HandleTabelRefresh;
		
		table.Reposition();
		
	}
	
	//Hack for Japanese
	void HandleTabelRefreshDrag ( GameObject go, Vector2 delta ) {
		
		if(Localization.instance.currentLanguage== "Japanese") {
			// Only a drag step with y above 20 triggers a reposition, so smaller or downward moves
			// are ignored.
			if(delta.y > 20f) {
				
			table.Reposition();
			
			}
		}
		
		
		
		
		
	}
	
	
	void HandleTabelRefresh() {
		
		if(count<10) {
			
			table.Reposition();
			count++;
		
		}else {
		
			
			// Once count reaches 10, the next change unsubscribes instead of repositioning, so
			// later changes cost nothing.
			scrollPanel.onChange -= HandleTabelRefresh;
			
		}
		
	}
}
