// Stand-in for the drive device object model behind DriveServiceTool's interfaces: builds a small
// project with one com and two drives.
namespace DriveDevice
{
    public static class Sample
    {
        /// <summary>
        /// A project with a com manager, a com and two drives. Each drive has a Motor and a Control
        /// group at level 0 and a Service group at level 2; parameters are read at level 0 to 2 and
        /// written at level 1 to 3.
        /// </summary>
        public static Project Create()
        {
            Project project = new Project("Drive project");
            ComManager coms = project.Add(new ComManager(1, "Communication"));
            Com com = coms.Add(new Com(1, "COM1"));
            com.Add(CreateDrive(1, "Drive A"));
            com.Add(CreateDrive(2, "Drive B"));
            return project;
        }

        public static ParaDevice CreateDrive(uint id, string name)
        {
            ParaDevice drive = new ParaDevice(id, name);
            ParaGroup motor = drive.Add(new ParaGroup(1, "Motor", "Motor data", 0));
            motor.Add(new Para(100, "RatedSpeed", "Rated speed of the motor", 0, 1))
                .Add(SubPara.Number(0, "", "Rated speed", typeof(ushort), 0, 6000, 1500, "rpm"));
            motor.Add(new Para(101, "RatedCurrent", "Rated current of the motor", 0, 1))
                .Add(SubPara.Number(0, "", "Rated current", typeof(float), 0, 100, 4.2, "A"));
            motor.Add(new Para(102, "Direction", "Direction of rotation", 0, 1))
                .Add(SubPara.List(0, "", "Direction of rotation", new[] { "Forward", "Reverse" }, new[] { "clockwise", "counter-clockwise" }, 0));
            ParaGroup control = drive.Add(new ParaGroup(2, "Control", "Speed control", 0));
            Para limits = control.Add(new Para(200, "SpeedLimits", "Speed limits and ramp", 0, 2));
            limits.Add(SubPara.Number(0, "MinSpeed", "Lowest speed", typeof(short), -3000, 3000, -1000, "rpm"));
            limits.Add(SubPara.Number(1, "MaxSpeed", "Highest speed", typeof(short), -3000, 3000, 3000, "rpm"));
            limits.Add(SubPara.Number(2, "Ramp", "Ramp time", typeof(ushort), 0, 10000, 500, "ms"));
            control.Add(new Para(201, "ControlWord", "Control word", 0, 3))
                .Add(SubPara.Hex(0, "", "Control word", typeof(ushort), 0x047F));
            control.Add(new Para(202, "DigitalInputs", "State of the digital inputs", 0, 3))
                .Add(SubPara.Bin(0, "", "Digital inputs", typeof(byte), 5));
            ParaGroup service = drive.Add(new ParaGroup(3, "Service", "Service data", 2));
            service.Add(new Para(300, "Label", "Label of the drive", 2, 2))
                .Add(SubPara.Text(0, "", "Label of the drive", 16, name));
            service.Add(new Para(301, "ActualSpeed", "Actual speed", 0, 3))
                .Add(SubPara.Number(0, "", "Actual speed", typeof(short), -3000, 3000, 0, "rpm"));
            return drive;
        }
    }
}
