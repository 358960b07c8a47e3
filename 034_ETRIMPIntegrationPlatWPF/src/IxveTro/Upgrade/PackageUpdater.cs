/*
 * Decides whether a package needs updating and, when told to, downloads and unpacks it and records
 * the new version. HasNewVersion compares a version kept in a per-Wizard local XML file with the
 * version in the configuration file. ApplyUpdate downloads the package and copies the package's
 * child nodes from the remote XML into that local file. HasNewVersion must run before ApplyUpdate:
 * it sets NodePath and ensures the local file and package node exist. RootPath, DownloadFolder,
 * Wizard and PackageName must be set first, because every path is built by plain string
 * concatenation.
 */
using System;
using System.IO;
using System.Xml;
using static WelriVel.EnterpriceCheck;
using StringResources;

namespace IxveTro.Upgrade
{
	internal class PackageUpdater
	{
		public PackageUpdater()
		{
			ConfigFileName = GetText(162548);
			Wizard = string.Empty;
			RootPath = string.Empty;
			NodePath = string.Empty;
		}

		public int Progress { get; set; }

		public string ConfigFileName { get; set; }

		public string DownloadFolder { get; set; }

		public string Wizard { get; set; }

		public string RootPath { get; set; }

		public string NodePath { get; set; }

		public string PackageName { get; set; }

		private static string GetText(int id)
		{
			return (string)HiddenStrings.Get(id);
		}

		public bool HasNewVersion()
		{
			// NodePath is kept for ApplyUpdate, which uses it to read the same configuration node.
			NodePath = DownloadFolder + GetText(37976) + PackageName;
			string localFile = RootPath + DownloadFolder + GetText(37976) + Wizard + GetText(4310);
			if (!File.Exists(localFile))
			{
				string folder = RootPath + DownloadFolder;
				if (!Directory.Exists(folder))
				{
					Directory.CreateDirectory(folder);
				}
				CreateLocalDocument(localFile);
			}
			XmlDocument localDoc = new XmlDocument();
			localDoc.Load(localFile);
			// A local file whose root is not the Wizard element is deleted and recreated empty, so
			// the lookups below always have a root.
			if (localDoc.SelectSingleNode(Wizard) == null)
			{
				File.Delete(localFile);
				localDoc = CreateLocalDocument(localFile);
			}
			XmlNode packageNode = localDoc.SelectSingleNode(Wizard + GetText(37976) + PackageName);
			Version localVersion = new Version(GetText(162512));
			// A missing package entry is added with the default version, so localVersion keeps
			// that default and ApplyUpdate later finds the node.
			if (packageNode == null)
			{
				XmlNode root = localDoc.SelectSingleNode(Wizard);
				XmlElement element = localDoc.CreateElement(PackageName);
				element.SetAttribute(GetText(162530), GetText(162512));
				root.AppendChild(element);
				localDoc.Save(localFile);
			}
			else if (packageNode.Attributes[GetText(162530)] != null)
			{
				XmlAttribute versionAttribute = packageNode.Attributes[GetText(162530)];
				// An empty version attribute falls back to the default version string, because new
				// Version would throw on an empty string.
				localVersion = new Version(string.IsNullOrEmpty(versionAttribute.Value) ? GetText(162512) : versionAttribute.InnerXml);
			}
			XmlDocument config = new XmlDocument();
			config.Load(RootPath + ConfigFileName);
			XmlNode versionNode = config.SelectSingleNode(Wizard + GetText(37976) + NodePath);
			Version latestVersion = new Version(string.IsNullOrEmpty(versionNode.InnerText) ? GetText(162512) : versionNode.InnerText);
			// Only a strictly greater configured version counts as new, so equal versions report
			// false.
			return latestVersion > localVersion;
		}

		/// <summary>
		/// Writes a document with just a declaration and an empty Wizard root to path, replacing
		/// any file there.
		/// </summary>
		private XmlDocument CreateLocalDocument(string path)
		{
			XmlDocument doc = new XmlDocument();
			XmlDeclaration declaration = doc.CreateXmlDeclaration(GetText(109096), GetText(109106), null);
			doc.AppendChild(declaration);
			XmlElement root = doc.CreateElement(Wizard);
			doc.AppendChild(root);
			doc.Save(path);
			return doc;
		}

		public void ApplyUpdate()
		{
			DownloadPackage();
			XmlDocument remoteDoc = new XmlDocument();
			remoteDoc.LoadXml(SysBusinessLogic.GetObject(FrameworkInfomation.BucketName, Wizard + GetText(37976) + DownloadFolder + GetText(37976) + Wizard + GetText(4310)));
			XmlNode remoteNode = remoteDoc.SelectSingleNode(Wizard + GetText(37976) + PackageName);
			XmlDocument config = new XmlDocument();
			config.Load(RootPath + ConfigFileName);
			XmlNode versionNode = config.SelectSingleNode(Wizard + GetText(37976) + NodePath);
			Version version = new Version(string.IsNullOrEmpty(versionNode.InnerText) ? GetText(162512) : versionNode.InnerText);
			string localFile = RootPath + DownloadFolder + GetText(37976) + Wizard + GetText(4310);
			XmlDocument localDoc = new XmlDocument();
			localDoc.Load(localFile);
			XmlNode packageNode = localDoc.SelectSingleNode(Wizard + GetText(37976) + PackageName);
			// RemoveAll clears the node's attributes as well as its children, so the version
			// attribute is re-added from the configuration value.
			packageNode.RemoveAll();
			XmlAttribute versionAttribute = localDoc.CreateAttribute(GetText(162530));
			versionAttribute.Value = version.ToString();
			packageNode.Attributes.Append(versionAttribute);
			foreach (XmlNode node in remoteNode.ChildNodes)
			{
				// ImportNode with deep copy is needed because the remote nodes belong to a
				// different XmlDocument.
				packageNode.AppendChild(localDoc.ImportNode(node, true));
			}
			localDoc.Save(localFile);
		}

		private void DownloadPackage()
		{
			string packageFile = PackageName + GetText(4282);
			string objectKey = Wizard + GetText(37976) + DownloadFolder + GetText(37976) + packageFile;
			string folder = RootPath + GetText(37976) + DownloadFolder;
			long size = SysBusinessLogic.GetObjectSize(FrameworkInfomation.BucketName, objectKey);
			using (FileStream file = new FileStream(folder + GetText(37976) + packageFile, FileMode.Create))
			{
				BufferedStream buffer = new BufferedStream(file);
				int partCount = SysBusinessLogic.CalPartCount(size, 10240L);
				for (int i = 0; i < partCount; i++)
				{
					int start = 10240 * i;
					// The end offset is inclusive and capped at the object size. For example, with
					// size 25000 and i = 2, start is 20480 and 4520 bytes remain, so end is 24999.
					long end = 10240 * i + (10240L < size - start ? 10240L : size - start) - 1L;
					SysBusinessLogic.Download(buffer, start, end, folder + GetText(37976) + packageFile, FrameworkInfomation.BucketName, objectKey);
					// Integer division can yield 0 for early parts when there are more than 100 of
					// them, so Progress is held at a minimum of 1.
					Progress = (i + 1) * 100 / partCount < 1 ? 1 : Convert.ToInt32((i + 1) * 100 / partCount);
				}
				// Flushing pushes buffered bytes into the file before the FileStream is disposed.
				buffer.Flush();
			}
			if (Directory.Exists(folder + PackageName))
			{
				Directory.Delete(folder + PackageName);
			}
			object[] unzipArgs = new object[2];
			unzipArgs[0] = folder + GetText(37976) + packageFile;
			unzipArgs[1] = folder;
			BusinessDataBiz.UnSysZip(unzipArgs);
			// The downloaded archive is removed once it has been unpacked into the folder.
			if (File.Exists(folder + GetText(37976) + packageFile))
			{
				File.Delete(folder + GetText(37976) + packageFile);
			}
		}
	}
}
