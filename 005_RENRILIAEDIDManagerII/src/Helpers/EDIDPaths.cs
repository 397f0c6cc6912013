using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using RENRILIA.EDIDManager.II.Properties;
using RENRILIA.EDIDManager.II.Contracts;
using RENRILIA.Infrastructure.Helpers;
using Lanterex.CDA.Compression;
using Lanterex.EDIDLib;
using DialogResult = System.Windows.Forms.DialogResult;
using FolderBrowserDialog = System.Windows.Forms.FolderBrowserDialog;
using Path = System.IO.Path;

namespace RENRILIA.EDIDManager.II.Helpers
{
	/// <summary>
	/// Methods that build paths to markup for Edid Manager
	/// </summary>
	internal static class EDIDPaths
	{
		/// <summary>
		/// Extracts the factory default EDID files from the embedded zip archive into the <see cref="EdidManagerGlobal.Paths.EDIDLibrary"/> folder.
		/// </summary>
		public static void CreateMissingFactoryDefaultFolderDirectory()
		{
			try
			{
				byte[] contents = Resources.Lanterex_Factory_Default_EDID_files;
				string tempPath = Path.Combine(Path.GetTempPath(), "Contoso_Factory_Default_EDID_files.zip");

				File.WriteAllBytes(tempPath, contents);
				var zip = new ReadOnlyEdidZipArchive();
				zip.Open(tempPath);
				try
				{
					zip.ExtractFiles(EdidManagerGlobal.Paths.EDIDLibrary);
				}
				finally
				{
					zip.Close();
				}
			}
			catch (Exception e)
			{

			}
		}

		public static void CopyMissingFactoryDefaultFolderDirectory()
		{
			DispatcherHelper.CheckBeginInvokeOnUI(() =>
			{
				try
				{
					FolderBrowserDialog fbDialog = new FolderBrowserDialog();
					if (fbDialog.ShowDialog() == DialogResult.OK)
					{
						string outPutPath = EdidManagerGlobal.Paths.LanterexFactoryDefaultFolder;
						string folderPath = fbDialog.SelectedPath;

						if (string.IsNullOrEmpty(folderPath))
						{
							return;
						}

						string[] inputFiles = Directory.GetFiles(folderPath, @"*.bin", SearchOption.AllDirectories);

						var fileList = new List<string>();

						foreach (var filePath in inputFiles)
						{
							if (File.Exists(filePath))
							{
								var outputFilePath = Path.Combine(EdidManagerGlobal.Paths.LanterexFactoryDefaultFolder, Path.GetFileName(filePath));

								if (!fileList.Contains(outputFilePath) && !File.Exists(outputFilePath))
								{
									File.Copy(filePath, outputFilePath);
									fileList.Add(outputFilePath);
								}
							}
						}
					}
				}
				catch (Exception e)
				{
					MessageBox.Show(e.Message);
				}
			}, false);
		}

		/// <summary>
		/// Returns a string for the file name given a previous name
		/// </summary>
		/// <param name="fullFilePath">The requested file path.</param>
		/// <returns>A file path that does not exist yet.</returns>
		internal static string GenerateFilePathWithFileName(string fullFilePath)
		{
			try
			{
				string fileName = Path.GetFileNameWithoutExtension(fullFilePath);
				string path = Path.GetDirectoryName(fullFilePath);
				int counter = 0;
				do
				{
					string tempFileName = counter > 0 ? $"{fileName} ({counter})" : fileName;
					fullFilePath = Path.Combine(path, tempFileName + EdidManagerGlobal.Constants.EdidFileExtension);
					counter++;
				} while (File.Exists(fullFilePath));
			}
			catch (ArgumentException e)
			{
				throw new ArgumentException("The file path cannot be created in the GenerateFilePathWithFileName in EDIDPaths", e);
			}
			catch (PathTooLongException e)
			{
				throw new PathTooLongException("The file path cannot be created in the GenerateFilePathWithFileName in EDIDPaths.", e);
			}

			return fullFilePath;
		}

		/// <summary>
		/// Removes any ':' from the given file name.
		/// </summary>
		/// <param name="fileName">The file name to validate.</param>
		/// <returns>The validated file name.</returns>
		public static string ValidateEdidFileName(string fileName)
		{
			string validatedFileName = string.Empty;
			try
			{
				string regexSearch = "():";
				validatedFileName = System.Text.RegularExpressions.Regex.Replace(fileName, regexSearch, string.Empty);
			}
			catch (Exception)
			{
				validatedFileName = fileName;
			}

			return validatedFileName;
		}
	}
}
