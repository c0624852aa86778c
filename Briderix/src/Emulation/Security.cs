/*
 * Holds TLS settings as plain data: a base class carries the revocation flag, the accepted
 * protocol set and an optional validation callback, and client and server subclasses add their own
 * host, certificates and callbacks. The classes only store values; nothing here performs
 * authentication.
 */
using System;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Security.Authentication;

namespace Briderix.Emulation
{
	[Serializable]
	public class Security
	{
		[System.ComponentModel.Description( "Indicates whether the certificate revocation list is checked during authentication." )]
		[System.ComponentModel.DefaultValue( false )]
		public bool CheckCertificateRevocation
		{
			get { return checkCertificateRevocation; }
			set { checkCertificateRevocation = value; }
		}

		/// <summary>
		/// DefaultValue only describes the default to designers and serializers; the initializer on
		/// protocols is what actually sets Tls12, so the two must change together.
		/// </summary>
		[System.ComponentModel.DefaultValue( SslProtocols.Tls12 )]
		[System.ComponentModel.Description( "Gets or sets the SSLProtocols available for authentication." )]
		public SslProtocols Protocols
		{
			get { return protocols; }
			set { protocols = value; }
		}

		/// <summary>
		/// Used to validate the remote certificate; it is null unless set.
		/// </summary>
		public RemoteCertificateValidationCallback ValidationCallback;

		private bool						checkCertificateRevocation;
		private SslProtocols				protocols = SslProtocols.Tls12;
	}

	[Serializable]
	public class ClientSecurity : Security
	{
		#region Security
		/// <summary>
		/// The attribute matches the string.Empty initializer below, so an unset host reads as
		/// empty, not null.
		/// </summary>
		[System.ComponentModel.DefaultValue( "" )]
		[System.ComponentModel.Description( "Gets or sets the remote host to be authenticated." )]
		public string TargetHost
		{
			get { return targetHost; }
			set { targetHost = value; }
		}

		/// <summary>
		/// The setter accepts any value, including null, which replaces the initial empty
		/// collection.
		/// </summary>
		public X509CertificateCollection	Certificates
		{
			get { return certificates; }
			set { certificates = value; }
		}
		#endregion

		public LocalCertificateSelectionCallback SelectionCallback;

		private string						targetHost = string.Empty;
		/// <summary>
		/// Starts as an empty collection, not null.
		/// </summary>
		private X509CertificateCollection	certificates = new X509CertificateCollection();
	}

	[Serializable]
	public class ServerSecurity : Security
	{
		#region Security
		[System.ComponentModel.Description( "Indicates whether the server requires a client certificate." )]
		[System.ComponentModel.DefaultValue( false )]
		public bool RequireClientCertificate
		{
			get { return requireClientCertificate; }
			set { requireClientCertificate = value; }
		}

		/// <summary>
		/// Stays null until assigned; no default certificate is created.
		/// </summary>
		public X509Certificate Certificate
		{
			get { return serverCertificate; }
			set { serverCertificate = value; }
		}
		#endregion

		private X509Certificate				serverCertificate;
		private bool						requireClientCertificate;
	}
}
