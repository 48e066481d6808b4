/*
 * Serializable holder for a dataMissing string and the user details of an email-sync response.
 */
using System;
using UnityEngine;

[System.Serializable]
public class EmailSyncAccountResponseData {
	public string								dataMissing;	
	public UserDetail							userDetails;	
}
