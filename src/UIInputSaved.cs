/*
 * Declares a UIInput subclass that adds nothing and inherits everything unchanged.
 */
using UnityEngine;

public class UIInputSaved : UIInput {}
