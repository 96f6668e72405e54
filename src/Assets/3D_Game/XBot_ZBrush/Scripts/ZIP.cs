/*
 * Extracts a zip archive entry by entry into a folder, writing each file in 2048-byte chunks. It
 * returns true only if every entry was written. Each entry path is first checked against the
 * target folder. Any exception, including a failed check, stops extraction and yields false, and
 * files already written stay in place.
 */
using System;
using System.IO;
using UnityEngine;

using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Checksum;

public class ZIP {


  /// <summary>
  /// 압축 풀기
  /// </summary>
  /// <param name="zipFilePath">압축 파일 패쓰</param>
  /// <param name="unZipTargetFolderPath">압축이 풀릴 폴더 위치</param>
  /// <param name="password">압축 비밀번호</param>
  public static bool UnZipFiles(string zipFilePath, string unZipTargetFolderPath, string password, bool isDeleteZipFile) {


    bool isComplete = false;

    // A missing archive returns false and is never deleted.
    if( File.Exists(zipFilePath) ) {
      ZipInputStream zipStram = new ZipInputStream(File.OpenRead(zipFilePath));
      // A null or empty password leaves the stream without one.
      if( password != null ) {
        if( password != String.Empty ) {
          zipStram.Password = password;
        }
      }

      ZipEntry theEntry;
      try {

        while( (theEntry = zipStram.GetNextEntry()) != null ) {
          string dirName     = Path.GetDirectoryName(theEntry.Name);
          string fileName    = Path.GetFileName(theEntry.Name);

          // Paths are joined by plain concatenation, so the target folder must end with a
          // separator. For example, "out/" + "a/b.txt" gives "out/a/b.txt", while "out" would give
          // "outa/b.txt".
          if( !IsInsideFolder(unZipTargetFolderPath, unZipTargetFolderPath + dirName) ||
              !IsInsideFolder(unZipTargetFolderPath, unZipTargetFolderPath + theEntry.Name) ) {
            throw new IOException("Zip entry is outside the target folder: " + theEntry.Name);
          }

          // create directory
          DirectoryInfo dir = Directory.CreateDirectory(unZipTargetFolderPath + dirName);

          // Directory entries have an empty file name and only create the folder.
          if( fileName != String.Empty ) {
            FileStream streamWriter = File.Create(unZipTargetFolderPath + theEntry.Name);

            int size = 2048;
            byte[] data = new byte[2048];
            while( true ) {
              size = zipStram.Read(data, 0, data.Length);
              if( size > 0 ) {
                streamWriter.Write(data, 0, size);
              } else {
                break;
              }
            }
            streamWriter.Close();

          }
        }

        isComplete = true;

      } catch {
        isComplete = false;
      } finally {
        zipStram.Close();
      }

      // Deletion runs whether extraction succeeded or not, and a failed delete is ignored.
      if( isDeleteZipFile ) {
        try {
          File.Delete(zipFilePath);
        } catch { }
      }
    }

    return isComplete;
  }

  /// <summary>
  /// Resolves both paths to absolute form, with an empty path meaning the current directory. It
  /// passes when the entry's path begins with the folder's path by ordinal comparison, so "../x"
  /// under "/data/out" resolves to "/data/x" and fails.
  /// </summary>
  private static bool IsInsideFolder(string folderPath, string path) {
    string root = Path.GetFullPath(string.IsNullOrEmpty(folderPath) ? "." + Path.DirectorySeparatorChar : folderPath);
    string full = Path.GetFullPath(string.IsNullOrEmpty(path) ? "." + Path.DirectorySeparatorChar : path);
    return full.StartsWith(root, StringComparison.Ordinal);
  }
}
