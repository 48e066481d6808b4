using UnityEngine;

//This defines what are the kind of offers we have
//Birthday: special offer that is given on the birth on particular month of user 
enum OfferType{
	/// <summary>
	/// With no access modifier this enum is internal to its assembly.
	/// </summary>
	birthday
}
