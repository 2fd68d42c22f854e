/*
 * Startup page that lets the user open a recent, browsed or example project, or start a new
 * project with a blank, rectangular, circular or pentagonal boundary. The control binds to itself
 * and fills the example list in its constructor. On Loaded it reads the show-on-startup
 * preference, refreshes the recent-file list and builds one button per example file. Every open
 * and create path goes through the shared controller.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Utility;
using IXRARIX.UI.Controls;
using IXRARIX.UI.Utilities;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.VisualPlate.Management;

namespace IXRARIX.VisualPlate.Controls;

public partial class StartupScreen : UserControl, INotifyPropertyChanged
{
    /// <summary>
    /// The recent list is cleared and refilled in place, so existing bindings to it stay attached.
    /// </summary>
    private readonly ObservableCollection<RecentFileItem> mRecentFileList;
    private readonly ObservableCollection<RecentFileItem> mExampleFileList;
    /// <summary>
    /// Nullable to match the checkbox's IsChecked type; it is filled from preferences only on
    /// Loaded.
    /// </summary>
    private bool? mShowStartupScreenPreference;
    public event PropertyChangedEventHandler PropertyChanged;

    public ObservableCollection<RecentFileItem> RecentFileList
    {
        get
        {
            return mRecentFileList;
        }
    }

    public ObservableCollection<RecentFileItem> ExampleFileList
    {
        get
        {
            return mExampleFileList;
        }
    }

    public bool? ShowStartupScreenPreference
    {
        get
        {
            return mShowStartupScreenPreference;
        }
        set
        {
            mShowStartupScreenPreference = value;
        }
    }

    public StartupScreen()
    {
        // Binding to itself lets the XAML reach RecentFileList, ExampleFileList and
        // ShowStartupScreenPreference directly.
        base.DataContext = this;
        mRecentFileList = new ObservableCollection<RecentFileItem>();
        mExampleFileList = SetupExampleFiles();
        InitializeComponent();
        base.Loaded += StartupScreen_Loaded;
    }

    private void StartupScreen_Loaded(object sender, RoutedEventArgs e)
    {
        ShowStartupScreenPreference = Preferences.ShowStartupScreen.BoolValue;
        // The property setter raises no change notification, so it is raised here to refresh the
        // bound checkbox.
        OnPropertyChanged("ShowStartupScreenPreference");
        UpdateRecentFileList();
        SetupExampleProjects();
    }

    private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (!(sender is ListBox listBox))
        {
            return;
        }
        if (listBox.SelectedItem is RecentFileItem fileItem)
        {
            VP.Controller.OpenProject(fileItem.FilePath);
            // Clearing the selection lets the same file be picked again later; the
            // SelectionChanged this raises sees no RecentFileItem and does nothing.
            listBox.SelectedItem = null;
        }
    }

    private void CheckBox_Changed(object sender, RoutedEventArgs e)
    {
        if (!(sender is CheckBox checkBox))
        {
            return;
        }
        // An indeterminate checkbox leaves the stored preference unchanged.
        if (checkBox.IsChecked.HasValue)
        {
            Preferences.ShowStartupScreen.BoolValue = checkBox.IsChecked.Value;
        }
    }

    private void BrowseButtonClick(object sender, RoutedEventArgs e)
    {
        VP.Controller.OpenProject(null);
    }

    private void BlankButtonClick(object sender, RoutedEventArgs e)
    {
        // The delegate adds no boundary, and its true result is discarded anyway.
        AddBoundaryToProject(() => true);
    }

    private void NewRectangleClick(object sender, RoutedEventArgs e)
    {
        AddBoundaryToProject(() => VP.Controller.AddRectangleBoundary(new Point3D(0.0, 0.0, 0.0), 60.0, 60.0));
    }

    private void NewCircleClick(object sender, RoutedEventArgs e)
    {
        AddBoundaryToProject(() => VP.Controller.AddCircleBoundary(new Point3D(0.0, 0.0, 0.0), 60.0));
    }

    private void NewPolygonClick(object sender, RoutedEventArgs e)
    {
        int numSides = 5;
        // Interior angle of a regular polygon: for 5 sides, 180*(5-2)/5 = 108 degrees. Odd side
        // counts rotate by the interior angle minus 90 (18 degrees for a pentagon); even counts
        // rotate by half the interior angle.
        double num = 180.0 * ((double)numSides - 2.0) / (double)numSides;
        double rotateAngle = ((numSides % 2 == 0) ? (num / 2.0) : (num - 90.0));
        AddBoundaryToProject(() => VP.Controller.AddEqualSidePolygon(new Point3D(0.0, 0.0, 0.0), 30.0, numSides, rotateAngle.ToRadians()));
    }

    /// <summary>
    /// Creates a fresh project, runs the boundary builder, selects the first Area found and zooms
    /// to fit; the builder's bool result is ignored. The wait cursor stays up until UpdateCursor at
    /// the end.
    /// </summary>
    private static void AddBoundaryToProject(Func<bool> addBoundaryFunc)
    {
        Mouse.SetCursor(Cursors.Wait);
        VP.Controller.NewProject();
        addBoundaryFunc();
        Area area = VP.Controller.Project.AllSelectableModelObjects.OfType<Area>().FirstOrDefault();
        if (area != null)
        {
            VP.Controller.ChangeSelection(area);
        }
        // The cast requires the application's main window to be a MainWindow and throws otherwise.
        MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
        mainWindow.TabbedWindowFrame.ZoomWindowToAll();
        Mouse.UpdateCursor();
    }

    private void TrainingVideoClick(object sender, RoutedEventArgs e)
    {
        UICommands.ViewTraining.Execute(null, this);
    }

    public void UpdateRecentFileList()
    {
        RecentFileList.Clear();
        var list = RecentFileExtensions.Items(VP.Controller.RecentFiles);
        foreach (RecentFileItem item in list)
        {
            RecentFileList.Add(item);
        }
    }

    private static ObservableCollection<RecentFileItem> SetupExampleFiles()
    {
        return RecentFileExtensions.SetupExampleFiles(VP.FileExtension);
    }

    /// <summary>
    /// The panel is cleared first, so a repeated Loaded event does not duplicate the example
    /// buttons.
    /// </summary>
    private void SetupExampleProjects()
    {
        mExampleProjWrapPanel.Children.Clear();
        foreach (RecentFileItem exampleFile in ExampleFileList)
        {
            mExampleProjWrapPanel.Children.Add(StartupUtilities.CreateGrid(exampleFile, ExampleFileButtonClick));
        }
    }

    /// <summary>
    /// Only ExampleButton senders carry a file item; examples are opened with the exampleFile flag
    /// set.
    /// </summary>
    private static void ExampleFileButtonClick(object sender, RoutedEventArgs e)
    {
        if (sender is StartupUtilities.ExampleButton { Item: var item })
        {
            VP.Controller.OpenProject(item.FilePath, exampleFile: true);
        }
    }

    private void OnPropertyChanged(string propertyName = null)
    {
        this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
