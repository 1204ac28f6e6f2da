/*
 * A disposable view that supplies a control, menu and tool strip to a host. It raises events when
 * its model or files change, or when an acknowledgement is to be created.
 */
using System;
using System.Windows.Forms;

namespace Dalbetec.eSzigno.Client.Shared.Schemas
{
	public interface ISchemaView : IDisposable
	{
		event System.EventHandler ModelChangedEvent;
        event EventHandler<FileChangeEventArgs> FileChangedEvent;
        event EventHandler<AcknowledgementCreateEventArgs> AcknowledgementCreateEvent;

		Control ThisControl
		{
			get;
		}
		MenuStrip Menu
		{
			get;
		}
		ToolStrip ToolStrip
		{
			get;
		}

        void Activate();
        void RefreshView();
        void InsertDocFromScanner(string path);

	}
}
