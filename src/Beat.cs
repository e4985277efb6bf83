using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A beat of the story. The BeatManager casts each role from the Entities carrying the tag at the same
/// index of RoleTags, engages the beat once all Conditions hold for the cast, and starts its performances:
/// the Next list, as the editor fills it from the beat's children.
/// </summary>
[AddComponentMenu(GaneshaComponentMenu.MainRoot + "Beat")]
public class Beat : BeatRoot
{
    public List<string> Roles = new List<string>();
    public List<string> RoleTags = new List<string>();

    // An empty list holds, as And does.
    public List<Condition> Conditions = new List<Condition>();
}
