//whenever we show some order in my order section. we show it in two types
//WonAsPrize: means we won is as prize in game
//Purchased: means we purchased item from shop
public enum OrderType{
	//If the prizes were won as a prize card inside the game
	WonAsPrize,

	//If the prizes were purchased from the shop
	Purchased,


}
