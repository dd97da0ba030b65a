/*
 * Defines the contract a host uses to drive a gatherer: set the paths and zip prefix, subscribe to
 * both callbacks, then call GatherData.
 */
using System;

namespace QuadaVia.SecondChance.Diagnostics
{
    public delegate void OnMessageEventHandler(Object sender, string message);
    public delegate void OnDoEventsEventHandler(Object sender);

    public interface IDiagsGatherer
    {
        event OnMessageEventHandler OnMessageEvent;
        event OnDoEventsEventHandler OnDoEventsEvent;

        string TempDirectoryPath { get; set; }

        string SupportPath { get; set; }

        string ZipPrefix { get; set; }

        void GatherData();
    }
}
