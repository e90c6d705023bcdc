using System;

namespace Examples
{
    /// <summary>
    /// HelperLibrary: its utilities, a scheduler run, then a form hosting its controls.
    /// </summary>
    public static class HelperLibraryExample
    {
        public static void Run(string[] args)
        {
            Utilities();
            Scheduler();
            Controls(args);
        }

        static void Utilities()
        {
        }

        static void Scheduler()
        {
        }

        static void Controls(string[] args)
        {
        }
    }
}
