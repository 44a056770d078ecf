/*
 * Serializable enumeration of three stance values: Stand, Crouch, Prone.
 */
using System;

	[Serializable()]
	public enum Action {
		Stand,
		Crouch,
		Prone,
	}
