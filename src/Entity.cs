using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// ExecuteInEditMode makes Start, Update and OnDestroy run in the editor too. The
/// Application.isPlaying checks keep the static registries limited to play mode.
/// </summary>
[ExecuteInEditMode]
public class Entity : MonoBehaviour
{
    private BeatRoot _beatEngagedIn;
    private bool _initialised;
    public string uniqueLabel;
    public GameObject controlRoot;
    // 二 思 III 皿 器 Properties
    public Transform MyTransform { get; private set; }
    /// <summary>
    /// A new Guid is made for each instance when it is created. Being private, it is not
    /// serialised, so it is never the same between runs.
    /// </summary>
    public System.Guid guid {
        get { return _guid; }
    }
    
    public RecordsLibrary records {
        get { return _records; }
    }
    
    public BeatRoot BeatEngagedIn {
        get {
            return _beatEngagedIn;
        }
        // A new beat is accepted only when there is none yet or the current one is Completed.
        // Otherwise this throws, and that includes setting null while a beat is still running.
        set {
            if((_beatEngagedIn == null) || _beatEngagedIn.Completed) {
                _beatEngagedIn = value;
            } else {
                throw new System.Exception(gameObject.name + ", error: still engaged in a beat and someone is trying to engage us in another.");
            }
        }
    }

    // 二 思 III 皿 器 Public methods
    public void AddTag(string newTag)
    {
        // The tag goes into the instance list, and into the static tag index once the entity is
        // registered (before that, AddNewEntity indexes it in Start), so RemoveEntity later finds
        // the entity under it once.
        tags.Add(newTag);
        if(_entitiesByGUID.ContainsKey(guid)) {
            AddTagForEntity(this, newTag);
        }
    }

    /// <summary>
    /// A missing control root or component only logs a warning and returns null, so callers must
    /// check for null.
    /// </summary>
    public T FindComponentInControlRoot<T>() where T : MonoBehaviour
    {
        if(controlRoot == null) {
            Debug.LogWarning(name + " : entity has no control root, but we are searching for a component " + typeof(T) + ".");
            return (T) null;
        }

        // GetComponentInChildren also checks controlRoot itself, not just its descendants.
        T component = controlRoot.GetComponentInChildren<T>();
        if(component == null) {
            Debug.LogWarning(name + " : entity control root has no component " + typeof(T) + ".");
            return (T) null;
        }

        return component;
    }

    public void AssignControlRoot(GameObject newControlRoot)
    {
        controlRoot = newControlRoot;
        // newControlRoot must not be null, because its transform is read straight away.
        MyTransform = controlRoot.transform;
    }
    
    // 二 思 III 皿 器 Component method
    void Start()
    {
        if(Application.isPlaying) {
            AddNewEntity(this);
        }

        // Without a control root, MyTransform falls back to this object's own transform.
        if(controlRoot != null) {
            MyTransform = controlRoot.transform;
        } else {
            MyTransform = transform;
        }

    }

    void Update()
    {
        // This is retried every frame until a Lump exists, because the Lump registers itself in
        // its own Start and the order of Start calls across objects is not fixed.
        if(Application.isPlaying && (!_initialised)) {
            AttemptInitialise();
        }
    }

    void OnDestroy()
    {
        if(Application.isPlaying) {
            RemoveEntity(this);
        }
    }

    // 二 思 III 皿 器 Internal methods
    private void AttemptInitialise()
    {
        if(!Lump.IsInitialised) {
            return;
        }

        foreach (var beat in _ownedBeats) {
            Lump.AddBeatToHeap(beat);
        }
        // Set only after the loop, so the owned beats go onto the heap exactly once.
        _initialised = true;
    }

    /// <summary>
    /// Keeps _ownedBeats in step with the BeatRoots on direct children only. It adds the missing
    /// ones and drops destroyed or reparented ones, clearing the owningEntity of any beat that
    /// moved away.
    /// </summary>
    private void CorrectOwnedBeats()
    {
        foreach(Transform ts in transform) {
            BeatRoot beat = ts.gameObject.GetComponent<BeatRoot>();
            if(beat != null) {
                beat.CorrectOwningEntity(this);
                if(!_ownedBeats.Contains(beat)) {
                    _ownedBeats.Add(beat);
                }
            }
        }

        for(int i = 0; i < _ownedBeats.Count; i++) { // This cleanup is a pain.
            if(_ownedBeats[i] == null) {             // We can't have a  
                _ownedBeats.RemoveAt(i);             // foreach loop because
                i--;                                 // we have to remove
            }                                        // some list items and
            else if(_ownedBeats[i].transform.parent != transform) {  // decrement the counter.
                _ownedBeats[i].owningEntity = null;
                _ownedBeats.RemoveAt(i);
                i--;
            }
        }
    }

    // 二 思 III 皿 器 Static methods
    
    //This method will return the Entity with the given GUID.
    public static Entity GetEntityByGuid(System.Guid guid)
    {
        // An unknown guid throws the dictionary's KeyNotFoundException, unlike the label and tag
        // lookups, which throw with a message.
        return _entitiesByGUID[guid];
    }
    
    // This method will return the Entity with the given Label.
    public static Entity GetEntityByUniqueLabel(string uniqueLabel)
    {
        if(!_entitiesByLabel.ContainsKey(uniqueLabel)) {
            throw new Exception("Label is not found: " + uniqueLabel);
        }
        return _entitiesByLabel[uniqueLabel];
    }

    // This method will return a list of Entitys associated with the given tag.
    public static List<Entity> GetEntitiesByTag(String tag)
    {
        if(!_entityListsByTag.ContainsKey(tag)) {
            throw new Exception("Tag is not found: " + tag);
        }
        // This returns the live index list, so a caller that changes it changes the registry. A
        // tag whose entities were all removed stays, with an empty list.
        return _entityListsByTag[tag];
    }

    public static List<System.Guid> GetEntityGUIDsByTag(string tag)
    {
        List<Entity> Entitys = GetEntitiesByTag(tag);
        List<System.Guid> GUIDs = new List<System.Guid>();

        foreach(var Entity in Entitys) {
            GUIDs.Add(Entity.guid);
        }

        return GUIDs;
    }

    public static System.Guid GetEntityGUIDByUniqueLabel(string uniqueLabel)
    {
        return GetEntityByUniqueLabel(uniqueLabel).guid;
    }
    
    public static void CleanAllLists()
    {
        throw new System.NotImplementedException("That isn't implemented. Don't be daft.");
    }
    
    // 二 思 III 皿 器 Internal static methods
    // This method will save a new Entity and check stuff.
    public static void AddNewEntity(Entity newEntity)
    {
        // This method adds a new Entity to the dictionaries, checking for duplication, etc...
        if(_entitiesByGUID.ContainsKey(newEntity.guid)) {
            throw new Exception("Duplication of GUIDs detected. Kaboom.");
        }

        // An empty label means the entity is not indexed by label.
        if(newEntity.uniqueLabel.Length != 0) {
            if(_entitiesByLabel.ContainsKey(newEntity.uniqueLabel)) {
                throw new Exception("Not a unique label: " + newEntity.uniqueLabel);
            }
            // The label is checked before the guid is added, so a duplicate label throws with
            // nothing registered.
            _entitiesByLabel.Add(newEntity.uniqueLabel, newEntity);
        }

        _entitiesByGUID.Add(newEntity.guid, newEntity);
    
        // Tags already in the list are indexed here when the entity registers.
        foreach(var tag in newEntity.tags) {
            AddTagForEntity(newEntity, tag);
        }
    }
    
    // This method will add the Entity to the relevant tag structures (or make the tag structure if no tag structure exists).
    public static void AddTagForEntity(Entity entity, string tag)
    {
        // The list for a tag is created the first time that tag is used.
        if(_entityListsByTag.ContainsKey(tag)) {
            _entityListsByTag[tag].Add(entity);
        } else {
            List<Entity> newList =  new List<Entity>();
            newList.Add(entity);
            _entityListsByTag.Add(tag, newList);
        }
    }

    // This method will remove the Entity from the relevant tag sets.
    public static void RemoveEntity(Entity entity)
    {
        // Missing entries are only logged, so destroying an entity that never registered does not
        // throw from OnDestroy.
        if(!_entitiesByGUID.ContainsKey(entity.guid)) {
            Debug.Log("There are no entities under guid '" + entity.guid + "'. Was the entity '" + entity.gameObject.name + "' added correctly?");
        } else {
            _entitiesByGUID.Remove(entity.guid);
        }

        if(entity.uniqueLabel != string.Empty) {
            if(!_entitiesByLabel.ContainsKey(entity.uniqueLabel)) {
                Debug.Log("There are no entities under label '" + entity.uniqueLabel + "'. Was the entity '" + entity.gameObject.name + "' added correctly?");
            } else if(_entitiesByLabel[entity.uniqueLabel] == entity) {
                _entitiesByLabel.Remove(entity.uniqueLabel);
            }
        }

        foreach(string tag in entity.tags) {
            if(!_entityListsByTag.ContainsKey(tag)) {
                Debug.Log("There are no entities under tag '" + tag + "'. Was the entity '" + entity.gameObject.name + "' added correctly?");
            } else {
                // List.Remove takes out only the first occurrence of the entity.
                _entityListsByTag[tag].Remove(entity);
            }
        }
    }
    
    // 二 思 III 皿 器 Static data
    // These are used by the static Entity methods to allow for readings of the live state.


    private RecordsLibrary _records = new RecordsLibrary();

    // If you add any more of these live data structures, make sure to add them to the 'RemoveEntity' 
    // and the 'AddNewEntity' routine, so taht they get managed.

    private static Dictionary<System.Guid, Entity> _entitiesByGUID = new Dictionary<System.Guid, Entity>(new MyGuidComparer());
    /// <summary>
    /// Tag and label keys use default string equality: ordinal and case-sensitive.
    /// </summary>
    private static Dictionary<string, List<Entity>> _entityListsByTag = new Dictionary<string, List<Entity>>();
    private static Dictionary<string, Entity> _entitiesByLabel = new Dictionary<string, Entity>();


     //This is the Global GUID used to access this Entity.
    private System.Guid _guid = System.Guid.NewGuid();
    
     //A List the BeatRoot objects this Entity owns. 
    public List<BeatRoot> _ownedBeats = new List<BeatRoot>();

    // This is a list of arbitrary string tags that can be used for accessing Entitys at runtime.
    // For example, an external force might need to know how many people there are and thus could find them all via 
    // the 'People' tag.
    public List<string> tags = new List<string>();
}
