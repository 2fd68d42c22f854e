namespace IXRARIX.Data.Preferences
{
    /// <summary>
    /// Tool which allows PreferenceDatamManager Save, Load methods to save/load from a file.
    /// </summary>
    public interface IPreferenceStorage
    {
        /// <summary>
        /// Open prepares IProductPreferenceStore for saving or loading data. The readData parameter will only be true
        /// if loading preference data.
        /// </summary>
        /// <param name="readData">Was this open for reading of recently saved preferences</param>
        /// <returns></returns>
        bool Open(bool readData);

        /// <summary>
        /// PushCategory begins a unique level of data
        /// </summary>
        /// <param name="categoryName"></param>
        void PushCategory(string categoryName);

        /// <summary>
        /// PopCategory ends the recent level of data, and returns to the previous set of data
        /// </summary>
        void PopCategory();

        /// <summary>
        /// SavePrefernece saves unique IPreference data into the current category
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        void SavePreference(string name, string value);

        /// <summary>
        /// LoadPreference searches the current category for the matching saved preference data.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        string LoadPreference(string name);

        /// <summary>
        /// Finished saving or loading data. Disposes the Reader or Writer.
        /// </summary>
        void Close();
    }
}
