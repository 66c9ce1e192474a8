/// <summary>
/// Device family for the UI adaptation; iPhoneXgeneration marks screens with a notch.
/// </summary>
public enum InternalDeviceCategory
{
    Default,
    iPhoneXgeneration
}
