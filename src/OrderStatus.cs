//In My orders section what are the status an order can have..like it has not been shipped is represented by NotShipped and it has been shipped then Shipped.
public enum OrderStatus {
	/// <summary>
	/// NotShipped is zero and is the default for an unset order status.
	/// </summary>
	NotShipped,
	Shipped
}
