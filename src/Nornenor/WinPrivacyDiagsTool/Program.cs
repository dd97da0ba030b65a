namespace Nornenor.WinPrivacyDiagsTool
{
    static class Program
    {
        static void Main(string[] args)
        {
            new CreateZip().Create(args);
        }
    }
}
