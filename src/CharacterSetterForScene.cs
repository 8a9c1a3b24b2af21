/*
 * At scene start this swaps in the hero saved under PlayerPrefs "Player" (1-based) by moving its
 * mesh parts onto the scene's rig. It instantiates the matching m_TempCharacters prefab at the
 * pose of the placeholder in m_SkinnedMeshCharacters and takes its "Group_3" child. That child's
 * children are re-parented onto same-named direct children of the first child of "Bip001", a
 * sibling of the placeholder. The temporary instance and the placeholder are then destroyed,
 * leaving the moved parts on the rig.
 */
using UnityEngine;

public class CharacterSetterForScene : MonoBehaviour {
	[SerializeField]
	private GameObject[] m_TempCharacters;
	[SerializeField]
	private GameObject[] m_SkinnedMeshCharacters;
	// Use this for initialization
	void Start () {
        // A "Player" value of 0 (never chosen) gives index -1 and throws here; CharacterSelection
        // sets it to at least 1.
        int charIndex = PlayerPrefs.GetInt("Player");
		GameObject temporaryCharacter = Instantiate (m_TempCharacters [charIndex - 1], m_SkinnedMeshCharacters [charIndex - 1].transform.position, m_SkinnedMeshCharacters [charIndex - 1].transform.rotation);
        temporaryCharacter.transform.parent = transform;
		GameObject person = temporaryCharacter.transform.Find("Group_3").gameObject;

        temporaryCharacter.transform.parent = m_SkinnedMeshCharacters[charIndex - 1 ].transform.parent;
		temporaryCharacter.tag = "Player";
		temporaryCharacter.layer = 17;
        person.transform.parent = m_SkinnedMeshCharacters[charIndex - 1].transform.parent;
        // The pass count comes from the number of children under the destination bone. Each pass
        // takes the first child left under Group_3, since each move takes a part out of it.
        int pullfrom = m_SkinnedMeshCharacters[charIndex - 1].transform.parent.Find("Bip001").GetChild(0).childCount;

        int index = 0;
        while (index < pullfrom)
        {
            Transform index_transform_source = person.transform.GetChild(0);

            string index_transform_source_name = "";
            if (index_transform_source)
            {
                index_transform_source_name = index_transform_source.name;

                 
                Transform index_transform_destination = m_SkinnedMeshCharacters[charIndex - 1].transform.parent.Find("Bip001").GetChild(0).Find(index_transform_source_name);
                // Passing false keeps each part's local position and rotation, so it takes the
                // same local offset under its new bone.
                index_transform_source.SetParent(index_transform_destination, false);
            };

            index++;
          
        }
        // Destroy takes effect at the end of the frame. Parts already moved under the rig are no
        // longer children of these objects, so they survive.
        Object.Destroy(temporaryCharacter);
        Destroy(m_SkinnedMeshCharacters[charIndex - 1 ]);
    }	
}
