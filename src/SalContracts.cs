using System;
using Rendario.Common.Quantities;

namespace Rendario.Applications.SAL
{
    /// <summary>
    /// Event arguments carrying one value.
    /// </summary>
    public class EventArgs<T> : EventArgs
    {
        public EventArgs(T value)
        {
            this.Value = value;
        }

        public T Value { get; }
    }

    /// <summary>
    /// Whether a device or function is available on this platform.
    /// </summary>
    public interface IIsAvailable
    {
        bool IsAvailable { get; }
    }

    /// <summary>
    /// The states an action passes through when started.
    /// </summary>
    public enum ActionState
    {
        ActionAvailable,
        ActionBeingExecuted,
        ActionStartableSucceeded
    }

    /// <summary>
    /// An action that can be started, with its state.
    /// </summary>
    public interface IAction
    {
        void Start();

        bool IsStartable { get; }

        event EventHandler<EventArgs<bool>> IsStartableChanged;

        ActionState State { get; }

        event EventHandler<EventArgs<ActionState>> StateChanged;
    }

    /// <summary>
    /// An action that runs without blocking its caller.
    /// </summary>
    public interface IAsyncAction
    {
        void StartAsync();
    }

    /// <summary>
    /// A hint text shown on the user interface.
    /// </summary>
    public interface IHint
    {
        string Message { get; }

        event EventHandler<EventArgs<string>> HintChanged;

        void SetHint(string hint);
    }

    /// <summary>
    /// Something that carries a hint.
    /// </summary>
    public interface IHintable
    {
        IHint Hint { get; }

        void SetHint(string message);
    }

    /// <summary>
    /// An actual value that announces its changes.
    /// </summary>
    public interface IActualValue<T>
    {
        T ActualValue { get; }

        event EventHandler<EventArgs<T>> ActualValueChanged;
    }

    /// <summary>
    /// The configuration of a component.
    /// </summary>
    public interface ISALConfiguration
    {
    }

    /// <summary>
    /// The session a component works in.
    /// </summary>
    public interface ISessionInformation
    {
    }

    /// <summary>
    /// How a value is set.
    /// </summary>
    public enum CallType
    {
        Synchronous
    }

    /// <summary>
    /// How a parameter may be accessed.
    /// </summary>
    public enum AccessType
    {
    }

    /// <summary>
    /// The persistence of a memory table.
    /// </summary>
    public interface IMemoryTablePersistance
    {
    }

    /// <summary>
    /// The number of pixels of a scan.
    /// </summary>
    public class ScanResolution
    {
        public ScanResolution(int width, int height)
        {
            this.Width = width;
            this.Height = height;
        }

        public int Width { get; }

        public int Height { get; }
    }

    /// <summary>
    /// A stage position: X, Y, Z, rotation and the two tilts.
    /// </summary>
    public class Position
    {
        public Position(Length x, Length y, Length z, Angle r, Angle at, Angle bt)
        {
            this.X = x;
            this.Y = y;
            this.Z = z;
            this.R = r;
            this.AT = at;
            this.BT = bt;
        }

        public Length X { get; }

        public Length Y { get; }

        public Length Z { get; }

        public Angle R { get; }

        public Angle AT { get; }

        public Angle BT { get; }
    }
}

namespace Rendario.Applications.SAL.OM
{
    /// <summary>
    /// A parameter holding a string.
    /// </summary>
    public interface IParameterString
    {
        string ActualValue { get; set; }

        event EventHandler<EventArgs<string>> ActualValueChanged;
    }
}
