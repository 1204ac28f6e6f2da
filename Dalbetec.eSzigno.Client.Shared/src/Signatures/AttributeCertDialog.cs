using System.Windows.Forms;
using Dalbetec.XSign4Net;
using Dalbetec.Common.Collections;
using Dalbetec.Sdk.Commons;
using System.Text;
using System.Security.Cryptography.X509Certificates;
using Dalbetec.Windows.Forms.X509;
using System.Collections.Generic;
using System.Linq;

namespace Dalbetec.eSzigno.Client.Shared.Signatures
{
	/// <summary>
	/// What the object digest of an attribute certificate holds (RFC 5755 ObjectDigestInfo).
	/// </summary>
	public enum DigestObjectType : uint
	{
		publicKey = 0,
		publicKeyCertificate = 1
	}

	/// <summary>
	/// Attribute Certificate dialog
	/// </summary>
	public class AttributeCertDialog : PKIElementDialog
	{
		/// <summary>
		/// This stays null when the attribute certificate carries no issuer certificate;
		/// double-clicking the issuer row then does nothing.
		/// </summary>
		private X509Certificate2 mIssuerCertificate;
		private LocalizedString mLoc;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="attrCert"></param>
		public AttributeCertDialog(AttachedAttributeCert attrCert)
		{
			InitializeComponent();
			mLoc = LocalizedString.Instance;
			mIssuerCertificate = null;
			this.Text = mLoc.attribute_certificate;

			AddPKIItemProperty(mLoc.version, attrCert.Version.ToString(), 0);
			AddPKIItemProperty(mLoc.digest_algorithm, attrCert.DigestAlgorithm, 0);
			AddPKIItemProperty(mLoc.object_digest, attrCert.ObjectDigest, 0);
			AddPKIItemProperty(mLoc.issuer_name, attrCert.IssuerName, 0);
			AddPKIItemProperty(mLoc.signature_algorithm, attrCert.SignatureAlgorithm, 0);
			AddPKIItemProperty(mLoc.signature_value, attrCert.SignatureValue, 0);
			AddPKIItemProperty(mLoc.serial_number, attrCert.SerialNumber, 0);
			AddPKIItemProperty(mLoc.not_before, attrCert.NotBefore, 0);
			AddPKIItemProperty(mLoc.not_after, attrCert.NotAfter, 0);
			// Digest object types other than the two known ones are shown as unknown.
			switch((DigestObjectType)attrCert.DigestedObjectType)
			{
				case DigestObjectType.publicKey:
					AddPKIItemProperty(mLoc.object_type, mLoc.public_key, 0);
					break;
				case DigestObjectType.publicKeyCertificate:
					AddPKIItemProperty(mLoc.object_type, mLoc.public_key_certificate, 0);
					break;
				default:
					AddPKIItemProperty(mLoc.object_type, mLoc.unknown, 0);
					break;
			}
			// The statement row is added only when the statement is non-empty.
			if (attrCert.Statement.Length > 0)
			{
				AddPKIItemProperty(mLoc.statement, attrCert.Statement, 0);
			}

			// attributes is a must
			var attributesValue = new StringBuilder(100);
			var attrComplexNode = new ListViewItem(mLoc.attribute, 0);
			var treeNodeList = new List<TreeNode>(attrCert.Attributes.Count);
			/// dictionaryList is for ordering the tree node elements
			/// we use list of dictionaries, dictionaries can not contain duplicated keys, that could occur in the tree node elements list
			/// e.g. two role attributes
			var dictionaryList = new List<Dictionary<string, string>>(attrCert.Attributes.Count);

			/// New tree node structure, it contains all the data but some of it is redundant
			// roleName
			foreach (var role in attrCert.Attributes)
			{
				// Splits the role name into its DN parts. Verifiers are added to the same
				// dictionary as roleVerifier0, roleVerifier1 and so on.
				var dictionaryType = StringUtils.TokenizeDN(role.Key);

				// roleVerifier
				if (role.Value.Count > 0)
				{
					foreach (var roleVerifier in role.Value.Select((x, i) => new { Index = i, Value = x }))
					{
						// The index suffix keeps the keys unique, because Dictionary.Add throws on
						// a duplicate key.
						dictionaryType.Add("roleVerifier" + roleVerifier.Index.ToString(), roleVerifier.Value);
					}
				}
				dictionaryList.Add(dictionaryType);

				// The role number is 1-based. For a first role "CN=x" the text starts "[1] " +
				// role_name + "CN=x".
				attributesValue.AppendFormat("[{0:d}] " + mLoc.role_name + "{1:s}", attrCert.Attributes.IndexOf(role) + 1, role.Key);
				if (role.Value.Count > 0)
				{
					foreach (string roleVerifier in role.Value)
					{
						attributesValue.AppendFormat(", " + mLoc.role_verifier + " {0:s},", roleVerifier);
					}
				}
				if (attributesValue.Length > 0)
				{
					// Turns the comma after this role's last verifier into ';', which separates it
					// from the next role. Nothing changes when the last character is not a comma.
					attributesValue.Replace(',', ';', attributesValue.Length - 1, 1);
				}
			}
			// Sorts by displayOrder parsed as an int. A missing or non-numeric value counts as 0.
			// OrderBy is stable, so roles with equal order keep their certificate order.
			foreach (var dictionaryItem in
				dictionaryList.OrderBy(dict =>
				{
					string orderString;
					int order;
					return dict.TryGetValue("displayOrder", out orderString) && int.TryParse(orderString, out order) ? order : 0;
				}).ToList())
			{
				// Subnodes
				TreeNode node = new TreeNode(mLoc.attribute);
				// Role node
				TreeNode roleNode = node.Nodes.Add(mLoc.role_name);
				// RoleVerifier nodes
				TreeNode roleVerifierNode = null;
				// Makes sure all verifiers of one role share a single parent node.
				bool roleVerifierNodeCreated = false;
				foreach (var dictionaryPair in dictionaryItem)
				{
					TreeNode subNode = null;
					// RoleVerifiers, these nodes are added to only one parent node
					if (dictionaryPair.Key.StartsWith("roleVerifier"))
					{
						// RoleVerifiers parent node is created once
						if (!roleVerifierNodeCreated)
						{
							roleVerifierNode = node.Nodes.Add(mLoc.role_verifier);
						}
						roleVerifierNode.Nodes.Add(dictionaryPair.Value);
						roleVerifierNodeCreated = true;
					}
					// Neccessary roleName fields
					switch (dictionaryPair.Key)
					{
						case "description":
							subNode = roleNode.Nodes.Add(mLoc.role_description);
							break;
						case "title":
							subNode = roleNode.Nodes.Add(mLoc.role_display_name);
							break;
						case "commonName":
						// Both spellings of the common name are shown as the role value.
						case "CN":
							subNode = roleNode.Nodes.Add(mLoc.role_value);
							break;
						// displayName is left out of the tree, and displayOrder only drives the
						// sorting above.
						case "displayName":
							break;
						case "displayOrder":
							// ignore
							break;
						// roleVerifierN keys also reach this branch, so each verifier appears
						// under the role node too.
						default:
							// unknown entries
							subNode = roleNode.Nodes.Add(dictionaryPair.Key);
							break;
					}
					if (subNode != null)
					{
						subNode.Nodes.Add(dictionaryPair.Value);
					}
				}
				treeNodeList.Add(node);
			}
			if (attributesValue.Length > 0 && LastRoleHasVerifiers(attrCert))
			{
				// Drops the final character only when the last role had verifiers; that
				// character is its closing ';'.
				attributesValue.Remove(attributesValue.Length - 1, 1);
			}
			attrComplexNode.SubItems.Add(attributesValue.ToString());
			// All roles share one list row. Its tree holds one node per role, in display order.
			PKIItemProperties.Add(attrComplexNode, treeNodeList);

			if (attrCert.IssuerCertificate != null)
			{
				mIssuerCertificate = new X509Certificate2(attrCert.IssuerCertificate);
			}
		}

		private static bool LastRoleHasVerifiers(AttachedAttributeCert attrCert)
		{
			return attrCert.Attributes.Count > 0 && attrCert.Attributes[attrCert.Attributes.Count - 1].Value.Count > 0;
		}

		/// <summary>
		/// Opens the issuer certificate when the issuer-name row is double-clicked. The row is
		/// matched by its localized text. The base handler also runs, but it finds no certificate
		/// in this row's Tag.
		/// </summary>
		private void lvElements_DoubleClick(object sender, System.EventArgs e)
		{
			// issuer cert
			foreach (ListViewItem item in lvElements.SelectedItems)
			{
				if (item.Text == mLoc.issuer_name && mIssuerCertificate != null)
				{
					X509UI.DisplayCertificate(this, mIssuerCertificate);
				}
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AttributeCertDialog));
			this.SuspendLayout();
			// 
			// lvElements
			// 
			this.lvElements.DoubleClick += new System.EventHandler(this.lvElements_DoubleClick);
			// 
			// AttributeCertDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "AttributeCertDialog";
			this.ResumeLayout(false);

		}
		#endregion
	}

}
