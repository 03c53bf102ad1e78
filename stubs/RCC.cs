// Stand-in for the vehicle physics package (Realistic Car Controller): a plain stand-in with the
// settings asset and the car controller's control switch, all that the scripts touch.
using UnityEngine;

public class RCC_Settings
{
	/// <summary>One settings asset for the run.</summary>
	public static readonly RCC_Settings Instance = new RCC_Settings();

	public enum MobileController { TouchScreen, SteeringWheel, Gyro }

	public MobileController mobileController;
}

public class RCC_CarControllerV3 : MonoBehaviour
{
	public bool canControl;
}
