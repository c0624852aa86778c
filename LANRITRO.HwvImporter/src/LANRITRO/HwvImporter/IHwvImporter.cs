using System.Collections.Generic;

namespace LANRITRO.HwvImporter
{
    /// <summary>
    /// Definition of the available methods, properties and other methods for hex generation
    /// </summary>
    public interface IHwvImporter
    {
        #region Properties

        /// <summary>
        /// Format of the loaded project (silz | silag | sbtzg | sbtz | sbtz_neu | svt2 | all)
        /// </summary>
        string ProjectFormat { get; }

        /// <summary>
        /// The global unique ID of the loaded project
        /// </summary>
        string ProjectId { get; }

        /// <summary>
        /// The user who created the loaded project
        /// </summary>
        string ProjectCreatedBy { get; }

        /// <summary>
        /// The user who modified the loaded project
        /// </summary>
        string ProjectModifiedBy { get; }

        /// <summary>
        /// The timestamp of the creation of the loaded project
        /// </summary>
        string ProjectCreatedAt { get; }

        /// <summary>
        /// The timestamp of the last modification of the loaded project
        /// </summary>
        string ProjectModifiedAt { get; }

        /// <summary>
        /// Number of errors occurred when importing the last loaded project (0 if no errors occurred)
        /// </summary>
        int LastError { get; }

        /// <summary>
        /// Timeout of the hex importer process
        /// </summary>
        int TransformerTimeout { set; }

        /// <summary>
        /// Path of the hex importer executable (exeutable file name is constant)
        /// </summary>
        string TransformerExePath { set; }

        /// <summary>
        /// Encoding of the output of the hex importer process
        /// </summary>
        string TransformerEncoding { set; }

        #endregion

        #region Import Methods

        /// <summary>
        /// Load a HWV project for hex generation
        /// </summary>
        /// <param name="path">Path to the project file</param>
        void Load(string path);

        /// <summary>
        /// Load a HWV project for hex generation
        /// </summary>
        /// <param name="bytes">Content of the project as a byte array</param>
        void Load(byte[] bytes);

        #endregion

        #region Get Methods

        /// <summary>
        /// Get the user parameters of the loaded project per device or overall device index
        /// </summary>
        /// <param name="device">Device number</param>
        /// <param name="index">Overall device index</param>
        /// <returns>The desired user parameter as a JSON object in a string</returns>
        string GetUserParameter(string device, int index);

        /// <summary>
        /// Get the Syteco specific parameters of the loaded project per device or overall device index
        /// </summary>
        /// <param name="device">Device number</param>
        /// <param name="index">Overall device index</param>
        /// <returns>The desired Syteco parameter as a string</returns>
        string GetSytecoParameter(string device, int index);

        /// <summary>
        /// Get all signels and variables including their mapping that shall be added as observable in Syteco's tools like SyWire Pro, SySCope+, SyWatch.
        /// </summary>
        /// <returns> List with all observables </returns>
        List<string> GetScopeElements();

        /// <summary>
        /// Get all signels and variables including their mapping that shall be added as observable in LANRITRO's own tools
        /// </summary>
        /// <returns> List with all observables </returns>
        List<string> GetWatchElements();

        /// <summary>
        /// Get per device a list of parameters that are specific to Syteco products
        /// Each list entry represents one device: Organisation ID, Project Number, HMS ID, KNX Description, Hex file name, HWV file name, full path of the main device file in the project, full path of the main device file in the project (if expected behaviour of used devices white list usage is active, a value of 1 seen here means that the actual expected behaviour would be inverted)
        /// </summary>
        /// <returns> List of all devices including their project related parameters </returns>
        List<List<string>> GetDevices();

        /// <summary>
        /// Get all device pinnings by functionblocks
        /// </summary>
        /// <returns> The devices including their corresponding details regarding their mapping to functionblocks </returns>
        List<Dictionary<string, object>> GetPinning();
        #endregion
    }
}
