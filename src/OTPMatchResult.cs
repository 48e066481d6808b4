// this enum is used to give various status of OTP matching result
//if user enter OTP and it matched or not matched or OTP was last exist but it expired 
public enum OTPMatchResult {
	/// <summary>
	/// OTP_MATCHED is zero, so an unset result reads as matched.
	/// </summary>
	OTP_MATCHED,
	OTP_UNMATCHED,
	OTP_EXPIRED
}
