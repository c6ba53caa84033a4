namespace GALVEFEN.MobileFramework.Services
{
    /// <summary>
    /// Help to operate over external storage and media resources.
    /// </summary>
    public interface IMediaService : IService
    {
        /// <summary>
        /// Returns the path to the SD card.
        /// </summary>
        /// <returns>Path to the sdCard.</returns>
        string GetExternalStoragePath();

        /// <summary>
        /// Gets the file path.
        /// </summary>
        /// <returns>The file path.</returns>
        /// <param name="fileFullName">File full path.</param>
        string GetDirectoryPath(string fileFullName);
        
        /// <summary>
        /// Gets the file or directory name, with or without extension.
        /// </summary>
        /// <returns>The file name.</returns>
        /// <param name="fileFullName">File full path.</param>
        /// <param name="extension">If set to <c>true</c> has extension.</param>
        string GetFileName(string fileFullName, bool extension = true);

        /// <summary>
        /// if a given file name exists in a given path
        /// </summary>
        /// <returns>The file exist.</returns>
        /// <param name="fileFullName">File.</param>
        bool FileExist(string fileFullName);

        /// <summary>
        /// Directories the exists.
        /// </summary>
        /// <returns><c>true</c>, if exists was directoryed, <c>false</c> otherwise.</returns>
        /// <param name="directoryPath">Directory path.</param>
        bool DirectoryExists(string directoryPath);
        
        /// <summary>
        /// Renames a file
        /// </summary>
        /// <param name="fileFullName">File name with its current path.</param>
        /// <param name="newFileName">new name file.</param>
        string RenameFile(string fileFullName, string newFileName);

        /// <summary>
        /// Removes a file
        /// </summary>
        /// <param name="fileFullName">The file name with its path.</param>
        bool RemoveFile(string fileFullName);
        
        /// <summary>
        /// Creates a directory
        /// </summary>
        /// <param name="dirPath">The directory path.</param>
        bool CreateDirectory(string dirPath);

        /// <summary>
        /// renames a directory
        /// </summary>
        /// <param name="dirPath">The path of the directory to be renamed.</param>
        /// <param name="newDirName">The new name of the directory.</param>
        string RenameDirectory(string dirPath, string newDirName);

        /// <summary>
        /// Removes the directory and all its contents
        /// </summary>
        /// <param name="dirPath">The path of a directory to be removed.</param>
        bool RemoveDirectory(string dirPath);

        /// <summary>
        /// Creates a file.
        /// </summary>
        /// <param name="fileFullName">The file full name.</param>
        /// <param name="overwrite">If set to <c>true</c> the file will be created overwrite if it exists.</param>
        bool CreateFile(string fileFullName, bool overwrite = false);

        /// <summary>
        /// Writes the file with string data.
        /// </summary>
        /// <param name="fileFullName">The file full name.</param>
        /// <param name="content">The content to write in the file.</param>
        /// <param name="append">If set to <c>true</c> append is the overwrite.</param>
        bool WriteFileString(string fileFullName, string content, bool append = false);

        /// <summary>
        /// Writes the file with data stream.
        /// </summary>
        /// <param name="fileFullName">Name of the file.</param>
        /// <param name="data">Data.</param>
        /// <param name="append">If set to <c>true</c> append.</param>
        bool WriteFileStream(string fileFullName, byte[] data, bool append = false);

        /// <summary>
        /// Reads the file.
        /// </summary>
        /// <returns>The file.</returns>
        /// <param name="fileFullName">The file full name.</param>
        /// <param name="lineFrom">Line from that starts the reading.</param>
        /// <param name="lineTo">Line to no read.</param>
        string ReadFile(string fileFullName, long lineFrom = 0, long lineTo = 0);
    }  
}
