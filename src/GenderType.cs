//Enum gives types of gender for the user
//NotDefine : If the gender is not defined 
//M : Male
//F:Female

public enum GenderType{
	/// <summary>
	/// NotDefine is -1, so an unset gender field reads as M, not NotDefine.
	/// </summary>
	NotDefine=-1,
	M,
	F
}
