/*
 * Builds no test menu: beeps briefly at 2500 Hz, then returns null.
 */
using System;
using System.Windows.Forms;


namespace PeldeVex
{
    class Gis_ContextMenuFactory
    {
        public ContextMenuStrip CreateTestContextMenu()
        {
            Console.Beep(2500, 100);
            return null;
        }
    }
}
