using UnityEngine;

//The script gives the details regarding closing of popup
public enum PopupExistenceType{

    //Popup can be closable through the escape button 
	Closeable,

    //The cloase of escape button will not work and it can closed through manually
	NotCloseable
}
