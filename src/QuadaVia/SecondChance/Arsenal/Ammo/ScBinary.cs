namespace QuadaVia.SecondChance.Arsenal.Ammo
{
    /// <summary>
    /// A program name together with a flag saying whether the file is signed.
    /// </summary>
    public class ScBinary
    {
        public string ProgramName { get; set; }

        public bool IsSigned { get; set; }

        public ScBinary()
        {
        }
    }

}
