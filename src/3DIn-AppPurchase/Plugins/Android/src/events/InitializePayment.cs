using UnityEngine;


public class InitializePayment : MonoBehaviour
{
	void Start()
	{
		// GoogleIAB.init runs only while Managers.PaymentEnable is still false.
		if (Managers.PaymentEnable)
			return;

		// Set your public key from the Android developer portal here
		// you cannot safely store the public key for license verification so you will rarely ever not want to do it here!
		string androidLicense = "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY";
		GoogleIAB.init( androidLicense );

		Managers.PaymentEnable = true;
	}
}
