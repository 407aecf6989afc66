using UnityEngine;

// A button that sends its int value to the target's function on click.
public class button_int_message : MonoBehaviour {
	public int send_value;
	public GameObject target;
	public string functionName;

	void OnClick(){
		target.SendMessage(functionName, send_value, SendMessageOptions.DontRequireReceiver);
	}
}
