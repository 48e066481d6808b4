//Holds the parameters for loading or unloading a scene after a delay
struct LoadUnloadParameterData{
	/// <summary>
	/// This struct is internal and not serializable, so it exists only in code and never in the
	/// inspector.
	/// </summary>
	public SceneChangeType sceneChangeType;
	public SceneType sceneTypeToLoadOrUnload;
	public float delay;
}
