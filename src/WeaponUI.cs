/*
 * Holds one gun card's UI references, its list index and its unlocked flag, which GunStore fills
 * and reads.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponUI : MonoBehaviour 
{
	public int index; 
	public Text gunName;
	public Text gunPrice;
	public Image gunImage;
	public Slider damageSlider;
	public Slider accuracySlider;
	public bool isUnlocked;
	public Text buyText;
}
