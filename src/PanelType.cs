//This enum is used for defining left and right selection
public enum PanelType
{
    //This is used to call and select  for left side console panel
	Left, 

    //This is used to call and select for right side console panel
	Right
}
