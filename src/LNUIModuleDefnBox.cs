/*
 * Base for editor boxes that describe a module: DoGUI draws the sub-module GUIs and then reports
 * the changed flag, and GetDefaultBoxRect tiles the boxes in a grid by layer and index.
 */
using UnityEngine;

public abstract class LNUIModuleDefnBox
{
	protected const int defaultBox_Width = 192;
	protected const int defaultBox_Height = 256;
	protected const int defaultBox_Buffer = 5;
	
	protected bool changed = false;
	
	// For calling from an object's editor
	public bool DoGUI(string label, int layer, int index)
	{		
		DoSubModuleGUIs(layer, index);

		return changed;
	}
	
	// For calling from another module's Draw Window
	public virtual void DoSubModuleGUIs(int myLayer, int myIndex){}
	
	public abstract void DoGUIDefaultBox(int windowID);
	
	protected Rect GetDefaultBoxRect (int layer, int index)
	{
		// For example, layer 2 and index 1 give x 394 and y 261, with a size of 192 by 256.
		return new Rect(layer * (defaultBox_Width + defaultBox_Buffer),
						index * (defaultBox_Height + defaultBox_Buffer),
						defaultBox_Width,
						defaultBox_Height);
	}
}
