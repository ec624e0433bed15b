/*
 * Shifts the camera slightly toward the side the device is tilted. Tilt is measured as gyroscope
 * attitude against a reference attitude, which is re-captured when the tilt persists. Raw values
 * are shown in five text fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class Camera_Movement_FP : MonoBehaviour {

	Quaternion _CurrentGyro;
	Quaternion _OriginGyro;
	Quaternion _OriginGyroInverse;
	Vector3 _Pointer;
	float resetTimeCnt;
	public Text myText;
	public Text myText2;
	public Text myText3;
	public Text myText4;
	public Text myText5;

	Vector3 rotateAngle;
	bool gyroReseted;

	// Use this for initialization
	void Start () {

		if (SystemInfo.supportsGyroscope) {
			// Enable Gyro
			Input.gyro.enabled = true;
			Debug.Log("Gyro Enabled");

			// Initial GyroPointer Value
			_OriginGyro = Input.gyro.attitude;
			_OriginGyroInverse = Quaternion.Inverse(_OriginGyro);
			_Pointer = Vector3.forward;

		}

	}
	
	// Update is called once per frame
	void Update () {
		// Takes the reference attitude on the first frame and again whenever the check below
		// clears the flag.
		if(!gyroReseted){
			_OriginGyro = Input.gyro.attitude;
			_OriginGyroInverse = Quaternion.Inverse(_OriginGyro);
			gyroReseted = true;
		}

		myText5.text = playerData.songs[3].mDiff.ToString();
		// Re-centres when the tilt is over 45 degrees and the timer exceeds 1 second, or when it
		// is over 10 degrees and the timer exceeds 15 seconds. The angle compared is the previous
		// frame's attitude, which is read on the line after.
		if((Quaternion.Angle(_CurrentGyro, _OriginGyro) > 45 && resetTimeCnt > 1f) || (Quaternion.Angle(_CurrentGyro, _OriginGyro) > 10f && resetTimeCnt > 15)){
			resetTimeCnt = 0;
			gyroReseted = false;
		}else if(Quaternion.Angle(_CurrentGyro, _OriginGyro) > 10f){
			// The timer grows only while the tilt is above 10 degrees and is not cleared when the
			// tilt drops back.
			resetTimeCnt += Time.deltaTime;
		}
		_CurrentGyro = Input.gyro.attitude;
		// Update Pointer Value
		_Pointer = _CurrentGyro * Vector3.forward;

		myText.text = string.Empty + _OriginGyro;
		myText2.text = string.Empty + _CurrentGyro;
		myText3.text = string.Empty +Quaternion.Angle(_CurrentGyro, _OriginGyro);
		myText4.text = string.Empty + (_OriginGyroInverse * _Pointer);
		// This is the pointer direction in the reference frame, so its x and y show how far the
		// device has turned from the reference.
		rotateAngle = (_OriginGyroInverse * _Pointer);

		// Each axis picks an offset of -0.3, 0 or 0.3 for x, or -0.2, 0 or 0.2 for y, with a 0.15
		// dead zone, and eases there at rate 1.5.
		if(rotateAngle.x<-0.15){
			transform.position = Vector3.Lerp (transform.position, new Vector3(-0.3f, transform.position.y, transform.position.z), Time.deltaTime*1.5f);
		}else if (rotateAngle.x>0.15){
			transform.position = Vector3.Lerp (transform.position, new Vector3(0.3f, transform.position.y, transform.position.z), Time.deltaTime*1.5f);
		}else{
			transform.position = Vector3.Lerp (transform.position, new Vector3(0, transform.position.y, transform.position.z), Time.deltaTime*1.5f);
		}

		if(rotateAngle.y<-0.15){
			transform.position = Vector3.Lerp (transform.position, new Vector3(transform.position.x, -0.2f, transform.position.z), Time.deltaTime*1.5f);
		}else if (rotateAngle.y>0.15){
			transform.position = Vector3.Lerp (transform.position, new Vector3(transform.position.x, 0.2f, transform.position.z), Time.deltaTime*1.5f);
		}else{
			transform.position = Vector3.Lerp (transform.position, new Vector3(transform.position.x, 0, transform.position.z), Time.deltaTime*1.5f);
		}
	}
}
