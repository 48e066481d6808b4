//this enum defines debit and credit
// used when we purchase coin that time purchase is used by passing to main persist script
// used when we spent coin that time spent is used by passing to main persist script
public enum CoinUpdateType{

	//when we move counter we increment it when we purchased coin
	purchase,

	//when we move counter we dicrement it when we spent coin in game
	spent
}
