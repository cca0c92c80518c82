/*
 * Serializable signing options: whether signing is automatic, plus the provisioning profile's UUID
 * and name.
 */
using System;
using UnityEngine;

namespace Daltara.Stickers
{
	[Serializable]
	public class SigningSettings
	{
		public bool AutomaticSigning;

		[Tooltip("The UUID of the provisioning profile")]
		public string ProvisioningProfile;

		[Tooltip("The name of the provisioning profile")]
		public string ProvisioningProfileSpecifier;
	}
}
