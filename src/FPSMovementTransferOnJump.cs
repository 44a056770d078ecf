/*
 * Serializable enumeration of four jump movement-transfer modes, None through PermaLocked.
 */
using System;

	[Serializable()]
	public enum FPSMovementTransferOnJump {
		None,
		InitTransfer,
		PermaTransfer,
		PermaLocked,
	}
