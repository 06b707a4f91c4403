/*
 * Declares a disposable dialog that builds an MQSection from a connector, key, group and flag.
 */
using System;
using CDLAB.WinCan.MQData;
using CDLAB.WinCan.SDK.GIS;

namespace PeldeVex.Forms
{
    public interface ISectionWizardDialog : IDisposable
    {
        MQSection GetMqSection(IVxConnector vxConnector, string key, string group, bool isStrang);
    }
}
