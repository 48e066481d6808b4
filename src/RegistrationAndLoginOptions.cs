/// This enum indicates user login options, regiter option while initial app opens
public enum RegistrationAndLoginOptions{
	/// <summary>
	/// RegisterUsingEmail is zero, the value read when no option has been chosen.
	/// </summary>
	RegisterUsingEmail,
	LoginUsingEmail,
	ConnectWithFacebook
}
