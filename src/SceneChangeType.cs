//The script defines the enum for indicateing change in Scenetype.cs
public enum SceneChangeType{

	//Used to load scene at the additive.
	Open,
	//USed to unload scene at the additive scene
	Close
}
