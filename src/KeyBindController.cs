/*
 * A rebinding menu. ChangeKey marks the clicked button as waiting for input and highlights its
 * child 0 image. OnGUI then takes the next key press or mouse click, stores it in KeyBind.Keys
 * under the button object's name, writes it into child 1's text and clears the selection. Start
 * shows the current knockback and sprint bindings, so KeyBind.Keys must already hold both entries.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class KeyBindController : MonoBehaviour
{
	public Text knockback;
	public Text sprint;
	GameObject currentKey;
	string kc;
	string str;

	private Color32 normal = new Color32(199, 212, 226, 255);
	private Color32 selected = new Color32(196, 171, 249, 255);
	// Start is called before the first frame update
	void Start()
	{
		knockback.text = KeyBind.Keys["KnockbackKey"].ToString();
		sprint.text = KeyBind.Keys["SprintKey"].ToString();
	}

	void OnGUI()
	{
		// Events are ignored unless a button is waiting for input.
		if (currentKey != null)
		{
			Event e = Event.current;

			KeyBind keyBind;
			if (e.isKey)
			{
				kc = e.keyCode.ToString();

				// Pressing left Shift, Control or Alt on its own does not end the wait, so these
				// keys can serve as modifiers and are recorded through the e.alt, e.control and
				// e.shift flags.
				if(kc!= "LeftShift" & kc != "LeftControl" & kc != "LeftAlt")
                {
					keyBind = new KeyBind(e.keyCode, e.alt, e.control, e.shift);
					KeyBind.Keys[currentKey.name] = keyBind;
					currentKey.transform.GetChild(1).GetComponent<Text>().text = keyBind.ToString();
					currentKey.transform.GetChild(0).GetComponent<Image>().color = normal;
					currentKey = null;
				}
			}
			else if (e.type == EventType.MouseDown)
			{
				// A mouse press stores the button index as the binding, along with the same
				// modifier flags.
				keyBind = new KeyBind(e.button, e.alt, e.control, e.shift);
				KeyBind.Keys[currentKey.name] = keyBind;
				currentKey.transform.GetChild(1).GetComponent<Text>().text = keyBind.ToString();
				currentKey.transform.GetChild(0).GetComponent<Image>().color = normal;
				currentKey = null;
			}
		}
	}

	public void ChangeKey(GameObject clicked)
	{
		// Selecting a new button removes the highlight from any button still waiting, so only one
		// button is armed at a time.
		if (currentKey != null)
		{
			currentKey.transform.GetChild(0).GetComponent<Image>().color = normal;
		}
		currentKey = clicked;
		currentKey.transform.GetChild(0).GetComponent<Image>().color = selected;
	}
}
