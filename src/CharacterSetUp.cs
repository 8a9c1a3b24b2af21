/*
 * Does the same hero swap as CharacterSetterForScene: it reads the 1-based "Player" id and moves
 * the chosen prefab's "Group_3" parts onto same-named bones under the placeholder's sibling
 * "Bip001". It then sizes this object's BoxCollider for that hero before destroying the temporary
 * instance and the placeholder. Ids other than 1 or 2 leave the collider as it was.
 */
using UnityEngine;

public class CharacterSetUp : MonoBehaviour
{
    [SerializeField]
    private GameObject[] m_TempCharacters;
    [SerializeField]
    private GameObject[] m_SkinnedMeshCharacters;
    // Use this for initialization
    void Start()
    {
        Debug.Log("PlayerPrefs.GetInt(Player)  " + PlayerPrefs.GetInt("Player"));
        int charIndex = PlayerPrefs.GetInt("Player");
        GameObject temporaryCharacter = Instantiate(m_TempCharacters[charIndex - 1], m_SkinnedMeshCharacters[charIndex - 1].transform.position, m_SkinnedMeshCharacters[charIndex - 1].transform.rotation);
        // The instance is briefly parented here and then moved beside the placeholder. It gets the
        // "Player" tag and layer 17.
        temporaryCharacter.transform.parent = transform;
        GameObject person = temporaryCharacter.transform.Find("Group_3").gameObject;
        temporaryCharacter.transform.parent = m_SkinnedMeshCharacters[charIndex - 1].transform.parent;
        temporaryCharacter.tag = "Player";
        temporaryCharacter.layer = 17;
        // Group_3 is lifted out beside the placeholder before the loop, so its parts can be pulled
        // onto bones one by one.
        person.transform.parent = m_SkinnedMeshCharacters[charIndex - 1].transform.parent;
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
                // With worldPositionStays false, each part keeps its local offset relative to the
                // bone it joins.
                index_transform_source.SetParent(index_transform_destination, false);
            };

            index++;
          
        }

        // Runs before the Destroy calls. Only the id is used inside; the Transform argument is not
        // read.
        SetUpCharacterCollider(charIndex, person.transform);

        Object.Destroy(temporaryCharacter);
        Destroy(m_SkinnedMeshCharacters[charIndex - 1 ]);
    }

    /// <summary>
    /// Sets this object's BoxCollider per hero. Id 1 gets centre y 0.96 and height 1.81; id 2 gets
    /// centre y 0.83 and height 1.7. Width 0.74 and depth 0.48 are shared. Without a BoxCollider,
    /// GetComponent returns null and this throws.
    /// </summary>
    void SetUpCharacterCollider(int characterIndex, Transform temp)
    {
        switch(characterIndex)
        {
            case 1:
                transform.GetComponent<BoxCollider>().center = new Vector3(0, 0.96f, 0);
                transform.GetComponent<BoxCollider>().size = new Vector3(0.74f, 1.81f, 0.48f);
                break;
            case 2:
                transform.GetComponent<BoxCollider>().center = new Vector3(0, 0.83f, 0);
                transform.GetComponent<BoxCollider>().size = new Vector3(0.74f, 1.7f, 0.48f);
                break;
        }
    }
}
