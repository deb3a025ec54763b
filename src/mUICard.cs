/*
 * Puts a name, description and portrait into one card's labels and image.
 */
using UnityEngine;
using UnityEngine.UI;

public class mUICard : MonoBehaviour 
{
	public Text m_Name_Label;
	public Text m_Description_Label;
	public Image m_Image;

	public void SetData(string _Name, Sprite _Portrait, string _Description)
	{
		m_Name_Label.text = _Name;
		m_Description_Label.text = _Description;
		m_Image.sprite = _Portrait;
	}
}
