namespace MorePower {
    /// <summary>
    /// Interface of graph views.
    /// </summary>
    internal interface IGraphView {
        User User { get; }

        SamplingData Data { get; }
    }

    /// <summary>
    /// Sub form interface referred by MainForm.
    /// </summary>
    internal interface IUserView {
        User User { get; }
    }

    /// <summary>
    /// Interface to get selected range.
    /// </summary>
    internal interface IDataRange {
        /// <summary>
        /// Start and end indexes of the selection in the sampled data.
        /// </summary>
        int SelectedStartIndex { get; }
        int SelectedEndIndex { get; }
    }

    /// <summary>
    /// Interface to notify cursor index between synchronized graphs.
    /// </summary>
    internal interface ICursorSync {
        /// <summary>
        /// Called on each graph synchronized with the one whose cursor moved, passing the data
        /// index of the cursor.
        /// </summary>
        void OnNotifyCursorSynchronization(int index);
    }

    /// <summary>
    /// Interface of find handler
    /// </summary>
    internal interface IFindHandler {
        /// <summary>
        /// next selects whether a forward or a backward search is asked about.
        /// </summary>
        bool CanFind(bool next);
        
        void Find();
        void FindNext();
        void FindPrev();
    }

    /// <summary>
    /// Kind of marker to highlight specified point.
    /// </summary>
    public enum MarkerType {
        None,
        Rectangle,
        Ellipse,
        Diamond
    };

    /// <summary>
    /// Horizontal scale type of graphs.
    /// </summary>
    public enum HorzScaleType {
        DataPoint,
        Time,
        Distance
    };

    /// <summary>
    /// Filter mode of specified name.
    /// </summary>
    public enum NameFilterMode {
        Equal,
        Include,
        NotInclude
    };

    /// <summary>
    /// Available time series data types
    /// </summary>
    public enum TimeSeriesDataType {
        Watt,
        Torq,
        Hr,
        Cadence,
        Speed,
        Altitude,
        Aepf,
        /// <summary>
        /// COUNT is not a data type. It is the number of entries above it and must stay last.
        /// </summary>
        COUNT
    };

    /// <summary>
    /// Available scatter data types
    /// </summary>
    public enum ScatterChartVertType {
        NumTrainings,
        Time,
        Distance,
        Kj,
        Tss,
        Watt,
        Weight,
        Fat,
        /// <summary>
        /// COUNT is the number of entries above it and must stay last.
        /// </summary>
        COUNT,
    };

    /// <summary>
    /// Available data types in power data collection
    /// (value types of power data collection article)
    /// </summary>
    public enum PowerDataType {
        Power,
        PowerPerWeight,
        PowerPerFtp,
        NormalizedPower,
        NormalizedPowerPerWeight,
        NormalizedPowerPerFtp,
    };

    /// <summary>
    /// Available vertical scale types.
    /// </summary>
    public enum VertScaleType {
        PowerLevel,
        HrZone,
        Power,
        Torq,
        Hr,
        Cadence,
        Speed,
        Altitude,
        Aepf,
    };
}
