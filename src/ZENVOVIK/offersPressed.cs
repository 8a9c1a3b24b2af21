/*
 * A component whose Start and okayPressed handler are both empty.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;
namespace ZENVOVIK
{
    public class offersPressed : MonoBehaviour
    {

        void Start()
        {
        }
        public void okayPressed()
        {
        }



    }
}
