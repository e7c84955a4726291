/*
 * Builds and drives one add-in toolbar inside a single Outlook explorer window. The constructor
 * obtains the explorer's command bar, adds every control, fills captions and the
 * archiving-template dropdown, and applies the license and current-folder enabled states before
 * starting a background update check. Click and change handlers read the explorer's current
 * selection or folder, clone an archiving template and pass it to Archiving, or open dialogs and
 * external processes. The chosen template, the action-source flag and the custom button lists are
 * shared fields that tie these handlers together, and checkLicense and checkCurrentFolder re-run
 * whenever options or registration change. On close, toolbar placement goes back into Options,
 * both explorer events are detached and ExplorerClosed subscribers are notified.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Reflection;
using System.Threading;
using System.Resources;
using System.Text;
using Microsoft.Office.Core;
using Microsoft.Office.Interop;
using Microsoft.Office.Interop.Outlook;
using System.Management;

namespace talveren
{
	/// <summary>
	/// Verwaltet die talveren-Toolbar eines Outlook-Explorers.
	/// </summary>
	public class XExplorer
	{       
        /// <summary>
        /// Archivierungsfenster
        /// </summary>
        public frmExplorer archivingExplorer = null;

		#region Referenzen für Aktionen

        /// <summary>
        /// Platzhalter für nicht angegebene Parameter bei COM-Aufrufen
        /// </summary>
        private object omissing = Type.Missing;

        /// <summary>
        /// Referenz auf den Outlook-Explorer
        /// </summary>
        private ExplorerClass explorer = null;

        /// <summary>
        /// Referenz auf den AutoUpdater
        /// </summary>
        private Updater autoUpdater = null;

        /// <summary>
        /// auf dem UI-Thread angelegtes Control, über das Ereignisse anderer Threads zurückkehren
        /// </summary>
        private System.Windows.Forms.Control uiControl = new System.Windows.Forms.Control();

		#endregion

		#region private properties

        /// <summary>
        /// ID des Explorer
        /// </summary>
        private int explorerID = -1;

		#endregion

		#region public properties

        /// <summary>
        /// ID des Explorer
        /// </summary>
        public int ID
        {
            // Returns the number handed to the constructor. It stays -1 when the constructor
            // failed before storing it, for example when the cast of the explorer argument throws.
            get
            {
                return explorerID;
            }
            // The setter body is empty, so assigning ID leaves explorerID unchanged; only the
            // constructor sets it.
            set
            {
            }
        }

        /// <summary>
        /// Quelle der Aktionen
        /// </summary>
        public int ActionSource
        {
            // 0 means the create-task, journal, appointment and contact buttons work on the
            // selected items, 1 means they work without a selection (null item or clipboard), as
            // the create handlers and setActionSource show.
            get
            {
                return actionSource;
            }
            // As with ID, assignments through this setter do not reach the field; actionSource
            // changes only through setActionSource, localizePage and checkCurrentFolder.
            set
            {
            }
        }

        #endregion

        #region Konstruktor

        /// <summary>
        /// baut die talveren-Toolbar für den Outlook-Explorer auf
        /// </summary>
        /// <param name="explorer">der Outlook-Explorer</param>
        /// <param name="explorerID">ID des Explorer, Teil der Tags seiner Buttons</param>
        public XExplorer(Explorer explorer, int explorerID)
        {
            // Every step below sits in one try block. A failure is logged and the object still
            // exists, possibly with a partly built toolbar; later handlers then meet null control
            // fields, and their own try blocks log the resulting exceptions.
            try
            {
                // The cast to the COM class exposes FolderSwitch and the interface-qualified Close
                // event used below. An explorer of another runtime type throws here, so nothing
                // else is set up and explorerID stays -1.
                this.explorer = (ExplorerClass)explorer;
                // Stored before CreateToolbar runs, because addButton and the other control
                // builders put this number into every Tag, e.g. "talveren2.btnHelp" for explorer
                // 2.
                this.explorerID = explorerID;
                // das Handle jetzt auf dem UI-Thread anlegen, damit filesChecked dorthin zurückkehren kann
                IntPtr handle = uiControl.Handle;
                // The updater gets product name, language and version here; its download URL and
                // language code are set again from Options right before each check, in
                // autoUpdateCheck and miUpdate_Click.
                autoUpdater = new Updater(Options.productMainName, Options.languageCode, Options.productVersion);

                // Each folder switch re-runs checkCurrentFolder, so the archiving controls follow
                // the type of the folder now shown.
                this.explorer.FolderSwitch += new ExplorerEvents_10_FolderSwitchEventHandler(explorer_FolderSwitch);
                // explorer_Close removes both subscriptions again, so the pair of += here and -=
                // there must stay in step if a handler is renamed.
                this.explorer.ExplorerEvents_10_Event_Close += new ExplorerEvents_10_CloseEventHandler(explorer_Close);

                // Platz 0 gehört dem Logo-Button des Custom-Menüs, das CustomControl i folgt auf Platz i + 1
                customButtons = new ArrayList(new object[] { null });
                // Starts empty; addMenu_Custom appends one button per custom menu item in menu
                // order.
                customMenu = new ArrayList();

                // Must come first: localizePage, loadArchivingTemplates, checkLicense and
                // checkCurrentFolder all dereference the control fields that CreateToolbar
                // assigns. If no command bar could be obtained, those calls throw on null and only
                // log.
                CreateToolbar();
                localizePage();
                // Has to run before checkCurrentFolder, which maps the dropdown's ListIndex into
                // the archivingTemplates list rebuilt here.
                loadArchivingTemplates();
                // checkLicense sets the broad enabled state by license type; checkCurrentFolder
                // then switches off what the current folder type does not allow. Reversing the two
                // would let checkLicense re-enable archiving controls in a non-mail folder.
                checkLicense();
                checkCurrentFolder();

                // im Hintergrund nach einer neuen Version suchen
                autoUpdateCheck();
            }
            catch (System.Exception e)
            {
                // Any construction error ends here; the explorer still runs without the toolbar or
                // with parts of it.
                Log.writeError(@"[XExplorer].XExplorer", e);
            }
        }

        #endregion

		#region Toolbar und Buttons

        /// <summary>
        /// Referenz auf die Toolbar
        /// </summary>
        private CommandBar oCommandBar;
        #region Referenzen auf CommandBarButtons
		
        /// <summary>
        /// Referenz auf den Button, um in das Menü zu kommen
        /// </summary>
        private CommandBarButton btnTalveRen;
		/// <summary>
        /// Referenz auf das Dropdown der Archivierungsvorlagen
        /// </summary>
        private CommandBarComboBox ddArchivingTemplates;
        
        /// <summary>
        /// Referenz auf das Variablen-Textfeld
        /// </summary>
        private CommandBarComboBox txtVariable;

        /// <summary>
        /// Referenz auf den Button, um einen Ordner auszuwählen
        /// </summary>
        private CommandBarButton btnSelectFolder;

        /// <summary>
        /// Referenz auf den Button, um den Archivierungs-Explorer zu öffnen
        /// </summary>
		private CommandBarButton btnOpenExplorer;

        /// <summary>
        /// Referenz auf den Button, um eine CD zu brennen
        /// </summary>
		private CommandBarButton btnCdBurning;

        /// <summary>
        /// Referenz auf den Button, um beliebige Verzeichnisse auszuwählen
        /// </summary>
		private CommandBarButton btnBulkSelection;

        /// <summary>
        /// Referenz auf den Button, um die Quelle auszuwählen
        /// </summary>
		private CommandBarButton btnSelectSource;

        /// <summary>
        /// Referenz auf den Button, um den Aufgaben-Öffnen
        /// </summary>
		private CommandBarButton btnCreateTask;

        /// <summary>
        /// Referenz auf den Button, um den Journal-Eintrag zu öffnen
        /// </summary>
		private CommandBarButton btnCreateJournal;

        /// <summary>
        /// Referenz auf den Button, um den Termin zu öffnen
        /// </summary>
		private CommandBarButton btnCreateAppointment;
        /// <summary>
        /// Referenz auf den Button, um den Kontakt zu öffnen
        /// </summary>
		private CommandBarButton btnCreateContact;

        /// <summary>
        /// Referenz auf den Help-Button
        /// </summary>
		private CommandBarButton btnHelp;
		#endregion

        #region Referenzen auf CommandBarMenus

        /// <summary>
        /// Referenz auf die talveren-Liste
        /// </summary>
		private CommandBarPopup miTalveRen;

        /// <summary>
        /// Referenz auf den Options-Button
        /// </summary>
		private CommandBarButton miOptions;

        /// <summary>
        /// Referenz auf den Logfile-Button
        /// </summary>
		private CommandBarButton miLogfile;

        /// <summary>
        /// Referenz auf den Homepage-Button
        /// </summary>
		private CommandBarButton miHomepage;

        /// <summary>
        /// Referenz auf den Update-Button
        /// </summary>
		private CommandBarButton miUpdate;

        /// <summary>
        /// Referenz auf den Registration-Button
        /// </summary>
		private CommandBarButton miRegistration;

        /// <summary>
        /// Referenz auf den Hilfe-Button
        /// </summary>
		private CommandBarButton miHelp;

        /// <summary>
        /// Referenz auf den SupportMessage-Button
        /// </summary>
        private CommandBarButton miSupportMessage;

        /// <summary>
        /// Referenz auf den Info-Button
        /// </summary>
		private CommandBarButton miInfo;
		#endregion 

        #region globale Variablen/Objekte für die Tool     
        /// <summary>
        /// Referenz auf die Liste der Archivierungsvorlagen
        /// </summary>
		private ArrayList archivingTemplates;
		/// <summary>
        /// Referenz auf die aktive Archivierungsvorlage
        /// </summary>
        private ArchivingTemplate archivingTemplate;
		/// <summary>
        /// Referenz auf die Liste der aktiven Buttons
        /// </summary>
        private ArrayList customButtons = null;
        /// <summary>
        /// Referenz auf die Liste der aktiven Buttons der CustomMenus
        /// </summary>
        private ArrayList customMenu = null;
        /// <summary>
        /// Merker von welcher Quelle Aktionen gestartet werden
        /// </summary>
        private int actionSource = 0;
        #endregion        
        #endregion

        #region EventHandling

        /// <summary>
        /// Delegat für das Ereignis beim Schließen des Explorers
        /// </summary>
        private System.EventHandler explorerClosedHandler;
		/// <summary>
        /// syncronized-Aufruf des Handlers
        /// </summary>
		public event System.EventHandler ExplorerClosed
		{
			// Synchronized locks the instance for the add and remove accessors, so two threads
			// subscribing at once cannot lose an update to explorerClosedHandler.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add {explorerClosedHandler += value;}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove {explorerClosedHandler -= value;}
		}

        /// <summary>
        /// wird aufgerufen, wenn der Ordner im Explorer gewechselt wird
        /// </summary>
        private void explorer_FolderSwitch()
        {
            try
            {
                // A folder change only re-evaluates enabled states; the chosen template and the
                // text in the variable box are left as they are.
                checkCurrentFolder();
            }
            catch (System.Exception e)
            {
                Log.writeError(@"[XExplorer].explorer_FolderSwitch", e);
            }
        }

        /// <summary>
        /// wird aufgerufen, wenn der Explorer geschlossen wird: Toolbar-Status speichern und abmelden
        /// </summary>
        private void explorer_Close()
        {
            try
            {
                // Placement is saved only when a command bar was obtained; otherwise the stored
                // values from the last successful session stay in Options.
                if (oCommandBar != null)
                {
                    // These four values are exactly the ones CreateToolbar applies after building
                    // the bar, so visibility, docking position, row and left offset are restored
                    // for the next explorer.
                    Options.showToolbar = oCommandBar.Visible;
                    Options.toolbarPosition = (int)oCommandBar.Position;
                    Options.toolbarRow = oCommandBar.RowIndex;
                    Options.toolbarLeft = oCommandBar.Left;
                    Options.SaveToolbarState();
                }
                // A newly created delegate for the same method on this instance compares equal to
                // the one added in the constructor, which is what lets this -= detach it.
                explorer.FolderSwitch -= new ExplorerEvents_10_FolderSwitchEventHandler(explorer_FolderSwitch);
                explorer.ExplorerEvents_10_Event_Close -= new ExplorerEvents_10_CloseEventHandler(explorer_Close);
                // Raised last, after detaching, so listeners receive an instance that no longer
                // reacts to explorer events; exceptions from listeners are caught and logged
                // inside OnExplorerClosed.
                OnExplorerClosed(EventArgs.Empty);
            }
            catch (System.Exception e)
            {
                Log.writeError(@"[XExplorer].explorer_Close", e);
            }
        }
        #endregion
        
		#region Eventhandler für die Buttons

        /// <summary>
        /// Öffnet die Registrierung, wenn noch nicht registriert, oder die Options-Seite
        /// </summary>
        private void btnTalveRen_Click(CommandBarButton cmdBarbutton, ref bool cancel)
		{
			try
			{
                // licenseType -1 first shows the registration dialog, 0 first shows the info
                // dialog; any other value goes straight to the options.
                switch (Options.licenseType)
                {
                    case -1:
                        using(new EnableThemingInScope(true))
			            {
				            frmRegistration f = new frmRegistration();
				            f.ShowDialog();
				            f.Dispose();
				            f = null;
			            }
                        break;
                    case 0:
                        using(new EnableThemingInScope(true))
			            {
				            frmInfo f = new frmInfo();
				            f.ShowDialog();
				            f.Dispose();
				            f = null;
			            }
                        break;
                }

                // Read again after the dialogs above, so the value at this point, not the value on
                // entry, decides whether the options dialog opens; -1 ends the click here.
                if (Options.licenseType > -1)
                {
                    using(new EnableThemingInScope(true))
			        {
				        frmOptions f = new frmOptions();

                        // CreateControl forces the form and its child controls to be created
                        // before ShowDialog.
                        f.CreateControl();
				        // Unlike miOptions_Click, options, captions, templates and folder state
				        // are reloaded only when the dialog closes with OK.
				        if(f.ShowDialog() == DialogResult.OK)
				        {
                            // Optionen müssen neu geladen werden
                            Options.Load();
                            // die Sprache laden
                            localizePage();
					        // neue Archivierungsvorlagen laden
					        loadArchivingTemplates();
    						// im Falle des Falles, den Ordner überprüfen, ob es Aktionen gibt
	    					checkCurrentFolder();
						}
				        f.Dispose();
				        f = null;
			        }
                }
            }
			catch (System.Exception e)
			{
                Log.writeError(@"[XExplorer].btnTalveRen_Click", e);
			}
        }


		#region Dropdown-Listen talveren

        /// <summary>
        /// startet die Archivierung mit der ausgewählten Archivierungsvorlage
        /// </summary>
        private void ddCategory_Change(CommandBarComboBox cmdBarComboBox)
		{
			try
			{
                // ready true means the archiving runs at the end of this handler; false hands the
                // job to txtVariable_Change or drops it after a cancelled QuickSelect.
                bool ready = true;
                // nur soll die Archivierung durchgeführt werden, wenn auch etwas drunter liegt
                if (ddArchivingTemplates.ListIndex > 0)
                {
                    // bestimmen, ob etwas drunter liegt
                    int countSelection = 0;
                    try
                    {
                        // Reading the selection can throw, for instance when no explorer is
                        // active; the count then stays 0 and the no-selection message is shown.
                        countSelection = Connect.ApplicationObject.ActiveExplorer().Selection.Count;
                    }
                    catch
                    {
                    }

                    // With nothing selected the chosen template is not applied and the message
                    // below appears instead.
                    if(countSelection > 0)
                    {
                        // ListIndex is 1-based with 0 for no entry, and archivingTemplates holds
                        // only the visible templates in dropdown order, so picking entry 3 reads
                        // archivingTemplates[2]. The clone, not the list entry, is what later
                        // steps change.
                        archivingTemplate = ((ArchivingTemplate)archivingTemplates[ddArchivingTemplates.ListIndex - 1]).Clone();
                            // Templates containing <@VARIABLE@> do not archive yet: the variable
                            // box is prepared and focused, and txtVariable_Change finishes the run
                            // with this same archivingTemplate once text is entered.
                            if(archivingTemplate.UsesVariable(@"<@VARIABLE@>"))
                            {
							    // The ampersand before the colon makes the colon the access key of
							    // the box, which the Alt+colon keystroke sent below targets.
							    txtVariable.Caption = archivingTemplate.VariableCaption + "&: ";
							    // Fills the box's list from the template's proposed values and, if
							    // configured, from folder names under its archive path.
							    loadVariableProposedValues(txtVariable, true, @"<@VARIABLE@>");
							    txtVariable.Enabled = true;
							    txtVariable.SetFocus();
							    try
							    {
								    // Any SendKeys failure is ignored; the box is already enabled
								    // and focused at this point.
								    SendKeys.Send("%:");
							    }
							    catch
							    {
							    }
							    // Archiving is deferred to txtVariable_Change.
							    ready = false;
                            }
                            else if (archivingTemplate.UsesVariable(@"<@QUICKSELECT@>"))
                            {
                                // QuickSelect aufblenden
                                using(new EnableThemingInScope(true))
				                {
					                // QuickSelect receives the cloned template; an OK result
					                // archives with it, anything else cancels.
					                frmQuickSelect f = new frmQuickSelect(archivingTemplate);
                                    f.CreateControl();

					                // die Ausrichtung definieren
					                f.Top = txtVariable.Top;
					                // Placed to the right of the variable box: its Left plus its
					                // Width, at the same Top.
					                f.Left = txtVariable.Left + txtVariable.Width;

					                if (f.ShowDialog() == DialogResult.OK)
					                {
						                ready = true;
					                }
					                else
					                {
						                ready = false;
					                }
					                f = null;
				                }
                            }
                            else
                            {
                                // A template without variables needs no input, so the caption is
                                // cleared and the box is emptied and disabled if it was enabled.
                                txtVariable.Caption = string.Empty;
							    if(txtVariable.Enabled == true)
							    {
								    txtVariable.Text = string.Empty;
								    txtVariable.Enabled = false;
							    }
                            }
                            
                        if (ready)
                        {
                                // Archiving works on the explorer's current selection, read again
                                // here rather than reusing the count above.
                                Archiving archiving = new Archiving(Connect.ApplicationObject.ActiveExplorer ().Selection, archivingTemplate);
                                archiving.startArchiving();
                                archiving = null;
						        // Clears the dropdown's shown text once the run has started.
						        ddArchivingTemplates.Text="";
                        }
                    }
                    else
                    {
					    // Shown only when a template was chosen but no item is selected.
					    MessageBox.Show(LocalizedValues.ErrNoMailsSelected, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
				}
			}
			catch (System.Exception e)
			{
                // The log tag differs from the method name; keep it in mind when searching the
                // log.
                Log.writeError(@"[XExplorer].ddCategory_Changed", e);
			}
		}

		/// <summary>
        /// wenn die Variable eingegeben ist, wird die Archivierung gestartet
        /// </summary>
		private void txtVariable_Change(CommandBarComboBox cmdBarComboBox)
		{
			try
			{
                // Empty text, including the reset after a run below, starts nothing.
                bool ready = true;
                // soll die Archivierung nur bei Eingabe einer Variable starten
				if(txtVariable.Text != string.Empty)
				{
					// Starts at 0 on every call, so the width rule below only considers the text
					// being added now.
					int maxTextLength = 0;
                    bool exists = false;

					// This handler uses the template that the dropdown or a custom button set
					// before enabling the variable box.
					archivingTemplate = archivingTemplate.Clone();

                    // The entered text becomes the Variable of a fresh clone of the template that
                    // the dropdown or a custom button prepared.
                    archivingTemplate.Variable = txtVariable.Text;

                    // den eingegebenen Wert in die Liste aufnehmen, falls noch nicht vorhanden
                    for(int i = 1; i <= txtVariable.ListCount; i++)
                    {
                        // get_List is 1-based, hence the loop from 1 to ListCount. The comparison
                        // uses the raw text while AddItem stores the trimmed text, so entering
                        // "Kunde " when "Kunde" is listed adds "Kunde" a second time.
                        if(txtVariable.get_List(i) == txtVariable.Text)
                        {
                            exists = true;
                            break;
                        }
                    }

                    if (!exists)
                    {
						// Position ListCount + 1 appends the new entry at the end, after the
						// proposed values.
						txtVariable.AddItem(txtVariable.Text.Trim(), txtVariable.ListCount + 1);

                        if (txtVariable.Text.Length > maxTextLength)
                        {
                            maxTextLength = txtVariable.Text.Length;
                        }

                        if (maxTextLength > 16)
                        {
                            // Same width rule as for the templates: a 32-character entry gives 32
                            // * 100 / 16 = 200. maxTextLength starts at 0 here, so only the
                            // length of the newly added text is considered, not the longest
                            // existing entry.
                            txtVariable.DropDownWidth = maxTextLength * 100 / 16;
                        }
                    }

                    // A template that also uses <@QUICKSELECT@> still asks for confirmation after
                    // the variable was entered; cancelling leaves the text in the box and skips
                    // archiving.
                    if (archivingTemplate.UsesVariable(@"<@QUICKSELECT@>"))
                    {
                        // QuickSelect aufblenden
                        using(new EnableThemingInScope(true))
			            {
				            frmQuickSelect f = new frmQuickSelect(archivingTemplate);
                            f.CreateControl();

				            // die Ausrichtung definieren
    				        f.Top = txtVariable.Top;
	    			        f.Left = txtVariable.Left + txtVariable.Width;

				            if (f.ShowDialog() == DialogResult.OK)
				            {
					            ready = true;
				            }
				            else
				            {
					            ready = false;
				            }
				            f = null;
			            }
                    }


					// Reached with ready true either because no QuickSelect was needed or because
					// it returned OK.
					if (ready)
					{
                            // Uses the explorer's selection at the moment of entry, which may
                            // differ from the one present when the template was chosen.
                            Archiving archiving = new Archiving(Connect.ApplicationObject.ActiveExplorer ().Selection, archivingTemplate);
                            archiving.startArchiving();
                            archiving = null;
							// Clearing the text makes a later Change with empty text do nothing.
							txtVariable.Text = string.Empty;
                            // The working template is reset to a fresh clone of the dropdown's
                            // current entry, with the same ListIndex - 1 mapping as
                            // ddCategory_Change.
                            archivingTemplate = ((ArchivingTemplate)archivingTemplates[ddArchivingTemplates.ListIndex - 1]).Clone();
					}
				}
			}
			catch (System.Exception e)
			{
                Log.writeError(@"[XExplorer].txtVariable_Change", e);
			}
		}
		#endregion

		#region Selektiererungslisten und -buttons talveren

		/// <summary>
        /// ruft ein Dialogfenster auf, welches eine Ordnerauswahl ermöglicht
        /// </summary>
		private void btnSelectFolder_Click(CommandBarButton cmdBarbutton, ref bool cancel)
		{
			try
			{
                // Stays 0 when reading the selection throws, which leads to the no-selection
                // message.
                int countSelection = 0;
                try
                {
                    countSelection = Connect.ApplicationObject.ActiveExplorer ().Selection.Count;
                }
                catch
                {
                }

                if(countSelection > 0)
                {
                    // The default template from Options is cloned, and its EmailPath is replaced
                    // by the <@BROWSE@> marker, so this run uses that marker instead of the
                    // configured path.
                    archivingTemplate = Options.defaultArchivingTemplate.Clone();
                    archivingTemplate.EmailPath = @"<@BROWSE@>";
                    Archiving archiving = new Archiving(Connect.ApplicationObject.ActiveExplorer ().Selection, archivingTemplate);
                    archiving.startArchiving();
                    archiving = null;
				}
                else
                {
                    MessageBox.Show(LocalizedValues.ErrNoMailsSelected, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
			}
			catch (System.Exception e)
			{
                // Errors from Archiving surface here and are only logged.
                Log.writeError(@"[XExplorer].btnSelectFolder_Click", e);
			}
		}
		
		/// <summary>
        /// archiviert es so, daß es auf eine CD gebrannt werden kann
        /// </summary>
		private void btnCdBurning_Click(CommandBarButton cmdBarbutton, ref bool cancel)
		{
			try
			{
                // Without an existing burning folder the click does nothing at all, not even a
                // message.
                if(System.IO.Directory.Exists(Options.burningPath))
                {
                    // bestimmen, ob etwas drunter liegt
                    int countSelection = 0;
                    try
                    {
                        countSelection = Connect.ApplicationObject.ActiveExplorer ().Selection.Count;
                    }
                    catch
                    {
                    }

                    if(countSelection > 0)
                    {
                        // The default template is cloned and redirected to the burning folder,
                        // with CreateIndex taken from Options.index for this run only.
                        archivingTemplate = Options.defaultArchivingTemplate.Clone();
                        archivingTemplate.EmailPath = Options.burningPath;
                        archivingTemplate.CreateIndex = Options.index;

                        Archiving archiving = new Archiving(Connect.ApplicationObject.ActiveExplorer ().Selection, archivingTemplate);
                        // Archiving finishes before the burner is created, so the files it writes
                        // are what the burn step sees in the burning folder.
                        archiving.startArchiving();

                        archiving = null;

                        // den Brenner aufrufen
                        frmProgress f = new frmProgress();
                        CDBurner cdBurner = new CDBurner();

                        // Burn receives the handle of a progress form that is created here but
                        // never shown; reading Handle creates its window.
                        cdBurner.Burn(f.Handle);
                        // Clear runs right after Burn on the same object.
                        cdBurner.Clear();

                        cdBurner = null;
                        f = null;
                    }
                    else
                    {
                        MessageBox.Show(LocalizedValues.ErrNoMailsSelected, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
			}
			catch (System.Exception e)
			{
                Log.writeError(@"[XExplorer].btnCdBurning_Click", e);
			}
		}

        /// <summary>
        /// ruft einen Explorer für eine Mehrfachauswahl von Verzeichnisses auf
        /// </summary>
		private void btnOpenExplorer_Click(CommandBarButton cmdBarbutton, ref bool cancel)
		{
			try
			{
    			using(new EnableThemingInScope(true))
				{
					// Show is modeless, so the method returns at once; archivingExplorer always
					// points to the most recently opened window, and each click opens another one.
					archivingExplorer = new frmExplorer();
	                archivingExplorer.Show();
				}
			}
			catch (System.Exception e)
			{
                Log.writeError(@"[XExplorer].btnOpenExplorer_Click", e);
			}
		}

		/// <summary>
        /// ruft den Mehrfachauswahl auf, ist nur bei der Full-Version aktiv
        /// </summary>
		private void btnBulkSelection_Click(CommandBarButton cmdBarbutton, ref bool cancel)
		{
			try
			{
				using(new EnableThemingInScope(true))
				{
					frmBulkSelect f = new frmBulkSelect();
                    f.CreateControl();
                    // Everything below runs only after OK; cancelling leaves the toolbar
                    // untouched.
                    if(f.ShowDialog() == DialogResult.OK)
					{
						// DoEvents lets pending window messages, such as repainting after the
						// dialog closed, run before the long archiving call.
						System.Windows.Forms.Application.DoEvents ();

						// Burning mode needs the burning folder to exist; the other mode archives
						// directly.
						if(f.rbCDBurning.Checked == true)
						{
							if(System.IO.Directory.Exists(Options.burningPath))
							{
                                // Archives the explorer's current folder, with or without
                                // subfolders as ticked in the dialog, using the template chosen
                                // there rather than the dropdown's.
                                Archiving archiving = new Archiving(Connect.ApplicationObject.ActiveExplorer().CurrentFolder, f.cbIncludeSubFolders.Checked, f.archivingTemplate);
                                archiving.startArchiving();
                                archiving = null;

								// den Brenner aufrufen
								frmProgress frmProgress = new frmProgress();
								CDBurner cdBurner = new CDBurner();

								// Same burn sequence as btnCdBurning_Click: a progress form handle
								// is passed and the burner is cleared afterwards.
								cdBurner.Burn(frmProgress.Handle);
								cdBurner.Clear();

								cdBurner = null;
								frmProgress = null;
							}
							else
							{
								MessageBox.Show(LocalizedValues.ErrNoMailsSelected, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
							}
						}
						else
						{
                            // Plain folder archiving with the dialog's template and subfolder
                            // choice.
                            Archiving archiving = new Archiving(Connect.ApplicationObject.ActiveExplorer().CurrentFolder, f.cbIncludeSubFolders.Checked, f.archivingTemplate);
                            archiving.startArchiving();
                            archiving = null;

                        }

                        // am Ende die selektierte Vorlage deselektieren
                        try
                        {
                            // Index 0 means no template selected; errors while resetting are
                            // ignored so the variable box below is still cleared.
                            if(ddArchivingTemplates.ListCount > 0)
                            {
							    ddArchivingTemplates.ListIndex = 0;
                            }
                        }
                        catch
                        {
                        }
					    // Afterwards the variable box is emptied and disabled, the same reset as
					    // for a template without variables.
					    txtVariable.Caption = string.Empty;
					    if(txtVariable.Enabled == true)
					    {
						    txtVariable.Text = string.Empty;
						    txtVariable.Enabled = false;
					    }
				    }

				    f = null;
			    }
			}
			catch (System.Exception e)
			{
                Log.writeError(@"[XExplorer].btnBulkSelection_Click", e);
			}
		}

		/// <summary>
        /// ruft die Aufgabe in Outlook auf, ist nur bei der Full-Version aktiv
        /// </summary>
		private void btnCreateTask_Click(CommandBarButton cmdBarbutton, ref bool cancel)
		{
			try
			{
                // Source 0 calls the task creator once per selected item; source 1 calls it once
                // with a null item.
                if(actionSource == 0)
                {
                    int countSelection = 0;
                    try
                    {
                        countSelection = Connect.ApplicationObject.ActiveExplorer ().Selection.Count;
                    }
                    catch
                    {
                    }

                    if(countSelection > 0)
                    {
                        Selection Selection = Connect.ApplicationObject.ActiveExplorer ().Selection;

				        // Every selected object is passed on regardless of its Outlook item type;
				        // an exception for one item ends the loop and is logged.
				        foreach(object o in Selection)
				        {
                            Options.taskCreation.createTask(o, "");
				        }
                    }
                    else
                    {
                        MessageBox.Show(LocalizedValues.ErrNoMailsSelected, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else
                {
                    // No selection check in this mode; the task creator receives null and an empty
                    // second argument.
                    Options.taskCreation.createTask(null, "");
                }
			}
			catch (System.Exception e)
			{
                Log.writeError(@"[XExplorer].btnCreateTask_Click", e);
			}
		}

		/// <summary>
        /// ruft das Journal in Outlook auf, ist nur bei der Full-Version aktiv
        /// </summary>
		private void btnCreateJournal_Click(CommandBarButton cmdBarbutton, ref bool cancel)
		{
			try
			{
                // Same two-mode pattern as btnCreateTask_Click, routed to the journal creator.
                if(actionSource == 0)
                {
                    int countSelection = 0;
                    try
                    {
                        countSelection = Connect.ApplicationObject.ActiveExplorer ().Selection.Count;
                    }
                    catch
                    {
                    }

                    if(countSelection > 0)
                    {
                        Selection Selection = Connect.ApplicationObject.ActiveExplorer ().Selection;

				        foreach(object o in Selection)
				        {
                            // One journal call per selected object, in selection order.
                            Options.journalCreation.createJournal(o, "");
				        }
                    }
                    else
                    {
                        MessageBox.Show(LocalizedValues.ErrNoMailsSelected, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else
                {
                    Options.journalCreation.createJournal(null, "");
                }
			}
			catch (System.Exception e)
			{
                Log.writeError(@"[XExplorer].btnCreateJournal_Click", e);
			}
		}

		/// <summary>
        /// ruft den Termin in Outlook auf, ist nur bei der Full-Version aktiv
        /// </summary>
        private void btnCreateAppointment_Click(CommandBarButton cmdBarbutton, ref bool cancel)
        {
			try
			{
                // Same two-mode pattern, routed to the appointment creator.
                if(actionSource == 0)
                {
                    int countSelection = 0;
                    try
                    {
                        countSelection = Connect.ApplicationObject.ActiveExplorer ().Selection.Count;
                    }
                    catch
                    {
                    }

                    if(countSelection > 0)
                    {
                        Selection Selection = Connect.ApplicationObject.ActiveExplorer ().Selection;

				        foreach(object o in Selection)
				        {
                            // One appointment call per selected object.
                            Options.appointmentCreation.createAppointment(o, "");
				        }
                    }
                    else
                    {
                        MessageBox.Show(LocalizedValues.ErrNoMailsSelected, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else
                {
                    Options.appointmentCreation.createAppointment(null, "");
                }
			}
			catch (System.Exception e)
			{
                Log.writeError(@"[XExplorer].btnCreateAppointment_Click", e);
			}
		}
		/// <summary>
        /// ruft den Kontakt in Outlook auf, ist nur bei der Full-Version aktiv
        /// </summary>
		private void btnCreateContact_Click(CommandBarButton cmdBarbutton, ref bool cancel)
		{
			try
			{
                // Source 0 builds contacts from the selected mails, source 1 from the clipboard.
                if(actionSource == 0)
                {
                    int countSelection = 0;
                    try
                    {
                        countSelection = Connect.ApplicationObject.ActiveExplorer ().Selection.Count;
                    }
                    catch
                    {
                    }

                    if(countSelection > 0)
                    {
                        Selection Selection = Connect.ApplicationObject.ActiveExplorer ().Selection;

				        foreach(object o in Selection)
				        {
                            // Each selected object is cast to MailItem; a selected item of another
                            // type throws InvalidCastException, which is logged, and the items
                            // after it are skipped.
                            Options.contactCreation.CreateContact_Email ((MailItem)o);
				        }
                    }
                    else
                    {
                        MessageBox.Show(LocalizedValues.ErrNoMailsSelected, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else
                {
                    // Clipboard mode ignores the selection entirely.
                    Options.contactCreation.CreateContact_Clipboard();
                }
			}
			catch (System.Exception e)
			{
                Log.writeError(@"[XExplorer].btnCreateContact_Click", e);
			}
		}
		#endregion

		/// <summary>
        /// wechselt die Quelle für Aktionen, ob selektierte Email oder Clipboard
        /// </summary>
        private void btnSelectSource_Click(CommandBarButton cmdBarbutton, ref bool cancel)
		{
			try
			{
                // true toggles between 0 and 1 and then refreshes the button's icon and tooltip.
                setActionSource(true);
			}
			catch (System.Exception e)
			{
                Log.writeError(@"[XExplorer].btnSelectSource_Click", e);
			}
        }

		/// <summary>
        /// Help-Befehl
        /// </summary>
        private void btnHelp_Click(CommandBarButton cmdBarbutton, ref bool cancel)
		{
			try
			{
				// Opens the table of contents of the configured help file; the Help menu entry
				// makes the same call.
				Help.ShowHelp(Connect.LogForm, Options.helpFileName, HelpNavigator.TableOfContents);
			}
			catch(System.Exception e)
            {
                Log.writeError(@"[XExplorer].btnHelp_Click", e);
            }
        }
		#endregion

		#region custom-Buttons

		/// <summary>
        /// Eventhandler für ein benutzerdefiniertes Logo
        /// </summary>
        private void btnCustomMenuLogo_Click(CommandBarButton cmdBarbutton, ref bool cancel)
        {
            try
            {
                // die Index-Nummer bestimmen
                string buttonTag = cmdBarbutton.Tag.Substring(cmdBarbutton.Tag.IndexOf("custom") + 6);
                try
                {
                    // For the logo button the tag ends in "custom", so the substring after it is
                    // empty and this conversion throws; the exception is swallowed.
                    Convert.ToInt32(buttonTag);
                }
                catch
                {
                }

                // Process.Start passes the Launch string to the shell, so it may name a program, a
                // document or a web address; an empty string starts nothing.
                if(Options.customMenu.Launch != string.Empty)
                {
                    System.Diagnostics.Process.Start(Options.customMenu.Launch);
                }
            }
            catch (System.Exception e)
            {
                Log.writeError(@"[XExplorer].btnCustomMenuLogo_Click", e);
            }

        }

        /// <summary>
        /// Eventhandler für ein benutzerdefiniertes Menü
        /// </summary>
        private void btnCustomMenu_Click(CommandBarButton cmdBarbutton, ref bool cancel)
        {
            try
            {
                // die Index-Nummer bestimmen
                int index = -1;
                // Tags look like "talveren<ID>.menu.custom<i>", and the text after the first
                // "custom" is the item index: "talveren2.menu.custom4" yields "4".
                string buttonTag = cmdBarbutton.Tag.Substring(cmdBarbutton.Tag.IndexOf("custom") + 6);
                // wenn das schief geht, ist es ein Divider
                try
                {
                    // If the suffix is not a number, index stays -1 and the Items lookup below
                    // throws, which the outer catch logs.
                    index = Convert.ToInt32(buttonTag);
                }
                catch
                {
                }

                // The index refers to Options.customMenu.Items, the same list addMenu_Custom
                // numbered the buttons from.
                CustomControl customControl = (CustomControl)Options.customMenu.Items[index];

                // A menu item only launches; it has no archiving part, unlike the custom toolbar
                // buttons.
                if(customControl.Launch != string.Empty)
                {
                    System.Diagnostics.Process.Start(customControl.Launch);
                }
            }
            catch (System.Exception e)
            {
                Log.writeError(@"[XExplorer].btnCustomMenu_Click", e);
            }
        }

        /// <summary>
        /// Eventhandler für einen benutzerdefinierten Button
        /// </summary>
        private void btnCustomButton_Click(CommandBarButton cmdBarbutton, ref bool cancel)
        {
            try
            {
                bool ready = true;
                int index = -1;
                // Tags look like "talveren<ID>.button.custom<i>", where i is the position in
                // Options.customControls that addButton_Custom received.
                string buttonTag = cmdBarbutton.Tag.Substring(cmdBarbutton.Tag.IndexOf("custom") + 6);

                try
                {
                    index = Convert.ToInt32(buttonTag);
                }
                catch
                {
                }

                // An unparsable suffix leaves index at -1 and the lookup throws, which is logged.
                CustomControl customControl = (CustomControl)Options.customControls[index];

                // Only controls flagged for archiving touch the selection; others go straight to
                // Launch below.
                if(customControl.Archiving == true)
                {
                    // bestimmen, ob etwas drunter liegt
                    int countSelection = 0;
                    try
                    {
                        countSelection = Connect.ApplicationObject.ActiveExplorer ().Selection.Count;
                    }
                    catch
                    {
                    }

                    if(countSelection > 0)
                    {
                        // The custom control's own template is cloned, so the variable and
                        // QuickSelect steps never change the control's stored template.
                        archivingTemplate = customControl.ArchivingTemplate.Clone();

                        // With <@VARIABLE@> the run is deferred to txtVariable_Change, as in
                        // ddCategory_Change; QuickSelect is not shown from this handler.
                        if(archivingTemplate.UsesVariable(@"<@VARIABLE@>") == true)
                        {
                            // Same access-key caption as in ddCategory_Change, without the
                            // trailing space.
                            txtVariable.Caption = archivingTemplate.VariableCaption + "&:";
						    loadVariableProposedValues(txtVariable, true, @"<@VARIABLE@>");
						    txtVariable.Enabled = true;
						    txtVariable.SetFocus();
						    try
						    {
							    SendKeys.Send("%:");
						    }
						    catch
						    {
						    }
						    // Archiving is left to txtVariable_Change.
						    ready = false;

                        }

                        if(ready == true)
                        {
    						// Before archiving directly, the variable box is cleared of its
    						// caption and disabled.
    						txtVariable.Caption = string.Empty;
	    					txtVariable.Enabled = false;

                            Archiving archiving = new Archiving(Connect.ApplicationObject.ActiveExplorer ().Selection, archivingTemplate);
                            archiving.startArchiving();
                            archiving = null;
						    // Clears the dropdown's shown text as after a dropdown-driven run.
						    ddArchivingTemplates.Text="";
                        }
                    }
                    else
                    {
					    MessageBox.Show(LocalizedValues.ErrNoMailsSelected, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
				    }
                }

                // Launch runs after the archiving part in every case: after a direct run, after
                // deferring to the variable box and after the no-selection message.
                if(customControl.Launch != string.Empty)
                {
                    System.Diagnostics.Process.Start(customControl.Launch);
                }
            }
            catch (System.Exception e)
            {
                Log.writeError(@"[XExplorer].btnCustomButton_Click", e);
            }
        }

        #endregion

        #region Eventhandler für die Buttons in den Menüs

        /// <summary>
        /// Öffnet die Registrierung, wenn noch nicht registriert, und danach die Options-Seite
        /// </summary>
        private void miOptions_Click(CommandBarButton cmdBarbutton, ref bool cancel)
        {
            try
            {
                // Same dialog sequence as btnTalveRen_Click, but the forms here are not disposed
                // explicitly.
                switch (Options.licenseType)
                {
                    case -1:
                        using(new EnableThemingInScope(true))
			            {
				            frmRegistration f = new frmRegistration();
				            f.ShowDialog();
			            }
                        break;
                    case 0:
                        using(new EnableThemingInScope(true))
			            {
				            frmInfo f = new frmInfo();
				            f.ShowDialog();
			            }
                        break;
                }

                if (Options.licenseType > -1)
                {
                    using(new EnableThemingInScope(true))
			        {
				        frmOptions f = new frmOptions();

                        f.CreateControl();
				        // The result is ignored: options, captions, templates and folder state are
				        // reloaded after any close, including Cancel.
				        f.ShowDialog();
                        // Optionen müssen neu geladen werden
                        Options.Load();
				    
                        // die Sprache laden
				        localizePage();
                        // neue Archivierungsvorlagen laden
				        loadArchivingTemplates();
                        // im Falle des Falles, den Ordner überprüfen, ob es Aktionen gibt
                        checkCurrentFolder();
			        }
                }
            }
            catch (System.Exception e)
            {
                Log.writeError(@"[XExplorer].miOptions_Click", e);
            }
        }

        /// <summary>
        /// Öffnet den Logfile
        /// </summary>
        private void miLogfile_Click(CommandBarButton cmdBarbutton, ref bool cancel)
        {
            try
            {
                using(new EnableThemingInScope(true))
				{
					// Modeless, so the log window stays open while Outlook is used; each click
					// opens a new one.
					frmLog f = new frmLog();
	                f.Show ();
				}
            }
            catch (System.Exception e)
            {
                Log.writeError(@"[XExplorer].miLogfile_Click", e);
            }
        }

        /// <summary>
        /// öffnet die Entwickler-Homepage
        /// </summary>
        private void miHomepage_Click(CommandBarButton cmdBarbutton, ref bool cancel)
        {
            try
            {
                // die Homepage im Browser öffnen
                System.Diagnostics.Process.Start(Options.applicationURL);
            }
            catch (System.Exception e)
            {
                Log.writeError(@"[XExplorer].miHomepage_Click", e);
            }
        }

        /// <summary>
        /// testet, ob im Updateserver ein Update vorhanden ist
        /// </summary>
        private void miUpdate_Click(CommandBarButton cmdBarbutton, ref bool cancel)
        {
            try
            {
                // URL and language are copied from Options on every click, so changes made in the
                // options dialog apply to manual checks.
                autoUpdater.DownloadURL = Options.downloadURL;
                autoUpdater.ProductLanguageCode = Options.languageCode;
                // StartUpdate is awaited in this thread, so updateState can be read right after it
                // returns.
                autoUpdater.StartUpdate();
				// wenn das System aktuell ist, eine Meldung anzeigen
				if (autoUpdater.updateState == (int)Updater.UpdaterStatus.UpToDate)
				{
					// Only the up-to-date state gets a message here; other states produce no
					// message from this handler.
					MessageBox.Show(Options.resourceManager.GetString("updateSystemUpToDate"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
            }
            catch (System.Exception e)
            {
                Log.writeError(@"[XExplorer].miUpdate_Click", e);
            }
        }

        /// <summary>
        /// ruft im Falle einer Shareware wieder den Registrationsdialog auf
        /// </summary>
        private void miRegistration_Click(CommandBarButton cmdBarbutton, ref bool cancel)
        {
            try
            {
                using(new EnableThemingInScope(true))
			    {
				    frmRegistration f = new frmRegistration();
                    f.CreateControl();
				    f.ShowDialog();
			    }
                // After the registration dialog the license state is re-evaluated first and then
                // narrowed by the current folder, the same order as in the constructor.
                checkLicense();
                checkCurrentFolder();
            }
            catch (System.Exception e)
            {
                Log.writeError(@"[XExplorer].miRegistration_Click", e);
            }
        }

        /// <summary>
        /// zeigt das Help-File
		/// </summary>
        private void miHelp_Click(CommandBarButton cmdBarbutton, ref bool cancel)
        {
            try
            {
                // Same call as btnHelp_Click.
                Help.ShowHelp(Connect.LogForm, Options.helpFileName, HelpNavigator.TableOfContents);
            }
            catch (System.Exception e)
            {
                Log.writeError(@"[XExplorer].miHelp_Click", e);
            }
        }

        /// <summary>
        /// öffnet für den Plugin-Support eine Email an den Hersteller
        /// </summary>
        private void miSupportMessage_Click(CommandBarButton cmdBarbutton, ref bool cancel)
        {
            try
            {
                // The settings snapshot is written to a fixed file name in the common application
                // data folder before the mail is built.
                string settingsFileName = Options.commonApplicationData + @"\" + "support.xml";
                // The attachment below is only added if this call actually produced the file.
                Options.CreateSupportInfo(settingsFileName);

                // A new mail item is created through the Outlook application object; recipient,
                // subject and body are fixed, with the body text taken from the resources.
                MailItem supportMail = (MailItem)Connect.ApplicationObject.CreateItem(OlItemType.olMailItem);
                    supportMail.To = @"support@vendor.example";
                    supportMail.Subject = @"talveren Support";
                    supportMail.Body = Options.resourceManager.GetString("SupportMessageBody");
                    if(System.IO.File.Exists(settingsFileName))
                    {
                            // Position Body.Length + 1 places the attachment after the body text;
                            // the display name hides the local file name.
                            supportMail.Attachments.Add(settingsFileName, OlAttachmentType.olByValue, supportMail.Body.Length + 1, "talveren-Settings");
                    }
                    if (System.IO.File.Exists(Options.errLogFileName))
                    {
                        // The error log is attached only when it exists, under the display name
                        // error.log.
                        supportMail.Attachments.Add(Options.errLogFileName, OlAttachmentType.olByValue, supportMail.Body.Length + 1, @"error.log");
                    }
                // Save stores the item before Display opens it for the user to review and send.
                supportMail.Save();
                supportMail.Display(null);
            }
            catch (System.Exception e)
            {
                Log.writeError(@"[XExplorer].miSupportMessage_Click", e);
            }
        }
        /// <summary>
        /// zeigt die Info-Seite
		/// </summary>
        private void miInfo_Click(CommandBarButton cmdBarbutton, ref bool cancel)
        {
            try
            {
				// die Info-Form neu laden und anzeigen
                using(new EnableThemingInScope(true))
				{
					// A new info form is created, shown modally and disposed on every click.
					frmInfo info = new frmInfo();
                    info.CreateControl();
	                info.ShowDialog();
	                info.Dispose();
	                info = null;
				}
            }
            catch (System.Exception e)
            {
                Log.writeError(@"[XExplorer].miInfo_Click", e);
            }
        }

        #endregion

        #region Methoden für die Toolbar und ihre Buttons

        /// <summary>
        /// baut den Button und die Toolbar auf
        /// </summary>
        private void CreateToolbar()
        {
			try
			{
				CommandBars commandBars = null;
                // The bar is looked up and created by this name, so explorers find an existing bar
                // of the same name instead of adding a second one.
                string strCommandBarName = "talveren Outlook-PlugIn";

				// Activates this explorer first, because the fallback below reads CommandBars from
				// the active explorer.
				explorer.Activate ();

                try
                {
					// Outlook 2003
                    commandBars = (CommandBars)Connect.ApplicationObject.GetType().InvokeMember("CommandBars", BindingFlags.GetProperty, null, Connect.ApplicationObject, null);
                }
                catch 
                {
                    try
                    {
                        // Outlook 2002, ebenfalls für 2010, 2013, 2016
                        object activeExplorer = Connect.ApplicationObject.GetType().InvokeMember("ActiveExplorer", BindingFlags.GetProperty, null, Connect.ApplicationObject, null);
                        commandBars = (CommandBars)activeExplorer.GetType().InvokeMember("CommandBars", BindingFlags.GetProperty, null, activeExplorer, null);
                        activeExplorer = null;
                    }
                    catch
                    {
                    }
                }

                // If both reads failed, oCommandBar stays null and the toolbar is skipped
                // entirely.
                if (commandBars != null)
                {
                    try
                    {
                        // Indexing by a name that does not exist throws, which is the signal to
                        // create the bar; the last argument of Add marks the new bar as temporary.
                        oCommandBar = commandBars[strCommandBarName];
                    }
                    catch
                    {
                        oCommandBar = commandBars.Add(strCommandBarName, MsoBarPosition.msoBarTop, omissing, true);
                    }
                }

                // Fehler ausfiltern, wenn keine Toolbar angelegt werden konnte
                if (oCommandBar != null)
				{
                    // The order of these calls is the left-to-right order of the controls on the
                    // bar, which also decides where the group separators fall.
                    addButton_talveren();
                    addMenu_talveren();

        		    addDropdown_ArchivingTemplates();
				    addText_Variable();
                    addButton_SelectFolder();
                    addButton_OpenExplorer();
                    addButton_BulkSelection();
                    addButton_CdBurning();
				    addButton_CreateAppointment();
				    addButton_CreateTask();
				    addButton_CreateJournal();
				    addButton_CreateContact();
				    addButton_SelectSource();

                    // Without menu items neither the logo button nor the popup is created, and
                    // customButtons[0] stays null.
                    if(Options.customMenu.Items.Count > 0)
                    {
                        addMenu_Custom();
                    }

                    // i is each control's position in Options.customControls; it becomes the tag
                    // suffix and the customButtons slot i + 1 used by checkCurrentFolder.
                    int i = 0;
                    foreach(CustomControl customControl in Options.customControls)
                    {
                        addButton_Custom(i, customControl);
                        i++;
                    }

				    addButton_Help();

                    // Placement and visibility are applied after all controls exist, using the
                    // values explorer_Close saved.
                    oCommandBar.Enabled = true;
					oCommandBar.Position = (MsoBarPosition)Options.toolbarPosition;
					oCommandBar.RowIndex = Options.toolbarRow;
					oCommandBar.Left = Options.toolbarLeft;
                    oCommandBar.Visible = Options.showToolbar;
				}
			}
			catch (System.Exception e)
			{
                Log.writeError(@"[XExplorer].CreateToolbar", e);
			}
        }

        /// <summary>
        /// legt einen Button an; die ID des Explorer im Tag sorgt dafür, dass jeder Explorer nur die Klicks seiner Buttons erhält
        /// </summary>
        private CommandBarButton addButton(CommandBarControls controls, string name, MsoButtonStyle style, int faceId, _CommandBarButtonEvents_ClickEventHandler click)
        {
            // Adds a plain button through COM with the temporary flag set; Id, Parameter and
            // Before are left at Type.Missing.
            CommandBarButton button = (CommandBarButton)controls.Add(MsoControlType.msoControlButton, omissing, omissing, omissing, true);
            // For explorer 2 and name "btnHelp" the tag becomes "talveren2.btnHelp"; the custom
            // handlers parse their index back out of this tag.
            button.Tag = "talveren" + explorerID + "." + name;
            button.Style = style;
            // 0 keeps the default face; the menu entries pass 0 because they show captions only.
            if (faceId > 0)
            {
                button.FaceId = faceId;
            }
            // The caller's handler is attached here, so every button is wired the moment it is
            // created.
            button.Click += click;
            return button;
        }

        /// <summary>
        /// Button, der die Optionen (bzw. Registrierung/Info) öffnet
        /// </summary>
        private void addButton_talveren()
        {
            try
            {
                // Caption comes from resources here; its tooltip is set in localizePage.
                btnTalveRen = addButton(oCommandBar.Controls, "btnTalveRen", MsoButtonStyle.msoButtonIcon, 2950, new _CommandBarButtonEvents_ClickEventHandler(btnTalveRen_Click));
                btnTalveRen.Caption = Options.resourceManager.GetString("OutlookButtonCaption");
            }
            catch (System.Exception e)
            {
                Log.writeError(@"[XExplorer].addButton_talveren", e);
            }
        }

        /// <summary>
        /// das talveren-Menü mit seinen Einträgen
        /// </summary>
        private void addMenu_talveren()
        {
            try
            {
                // The popup is added directly, not through addButton, so it gets its tag here with
                // the same explorer prefix.
                miTalveRen = (CommandBarPopup)oCommandBar.Controls.Add(MsoControlType.msoControlPopup, omissing, omissing, omissing, true);
                miTalveRen.Tag = "talveren" + explorerID + ".miTalveRen";
                miTalveRen.Caption = Options.productName;

                // The entries get no captions here; localizePage sets them all, which also lets a
                // language change rename them without rebuilding.
                miOptions = addButton(miTalveRen.Controls, "miOptions", MsoButtonStyle.msoButtonCaption, 0, new _CommandBarButtonEvents_ClickEventHandler(miOptions_Click));
                miLogfile = addButton(miTalveRen.Controls, "miLogfile", MsoButtonStyle.msoButtonCaption, 0, new _CommandBarButtonEvents_ClickEventHandler(miLogfile_Click));
                miHomepage = addButton(miTalveRen.Controls, "miHomepage", MsoButtonStyle.msoButtonCaption, 0, new _CommandBarButtonEvents_ClickEventHandler(miHomepage_Click));
                // BeginGroup draws separators before Homepage and before Help, giving three groups
                // in the menu.
                miHomepage.BeginGroup = true;
                miUpdate = addButton(miTalveRen.Controls, "miUpdate", MsoButtonStyle.msoButtonCaption, 0, new _CommandBarButtonEvents_ClickEventHandler(miUpdate_Click));
                miRegistration = addButton(miTalveRen.Controls, "miRegistration", MsoButtonStyle.msoButtonCaption, 0, new _CommandBarButtonEvents_ClickEventHandler(miRegistration_Click));
                miHelp = addButton(miTalveRen.Controls, "miHelp", MsoButtonStyle.msoButtonCaption, 0, new _CommandBarButtonEvents_ClickEventHandler(miHelp_Click));
                miHelp.BeginGroup = true;
                miSupportMessage = addButton(miTalveRen.Controls, "miSupportMessage", MsoButtonStyle.msoButtonCaption, 0, new _CommandBarButtonEvents_ClickEventHandler(miSupportMessage_Click));
                miInfo = addButton(miTalveRen.Controls, "miInfo", MsoButtonStyle.msoButtonCaption, 0, new _CommandBarButtonEvents_ClickEventHandler(miInfo_Click));
            }
            catch (System.Exception e)
            {
                Log.writeError(@"[XExplorer].addMenu_talveren", e);
            }
        }

        /// <summary>
        /// Dropdown der Archivierungsvorlagen
        /// </summary>
        private void addDropdown_ArchivingTemplates()
        {
            try
            {
                // A dropdown control allows choosing from the list only, while the variable box
                // below is a combo box that also accepts typed text.
                ddArchivingTemplates = (CommandBarComboBox)oCommandBar.Controls.Add(MsoControlType.msoControlDropdown, omissing, omissing, omissing, true);
                ddArchivingTemplates.Tag = "talveren" + explorerID + ".ddArchivingTemplates";
                // Label style shows the caption next to the list; localizePage supplies that
                // caption.
                ddArchivingTemplates.Style = MsoComboStyle.msoComboLabel;
                ddArchivingTemplates.BeginGroup = true;
                // Every selection change runs ddCategory_Change, which archives at once or
                // prepares the variable box.
                ddArchivingTemplates.Change += new _CommandBarComboBoxEvents_ChangeEventHandler(ddCategory_Change);
            }
            catch (System.Exception e)
            {
                Log.writeError(@"[XExplorer].addDropdown_ArchivingTemplates", e);
            }
        }

        /// <summary>
        /// Textfeld für die Variable, mit den Vorschlagswerten als Liste
        /// </summary>
        private void addText_Variable()
        {
            try
            {
                // A combo box, so the user can either type a value or pick one of the proposed
                // values loaded into its list.
                txtVariable = (CommandBarComboBox)oCommandBar.Controls.Add(MsoControlType.msoControlComboBox, omissing, omissing, omissing, true);
                txtVariable.Tag = "talveren" + explorerID + ".txtVariable";
                txtVariable.Style = MsoComboStyle.msoComboLabel;
                txtVariable.TooltipText = Options.resourceManager.GetString("ttVariable");
                // Starts disabled; only a template that uses a variable enables it.
                txtVariable.Enabled = false;
                // Typed or picked text triggers txtVariable_Change, which runs the deferred
                // archiving.
                txtVariable.Change += new _CommandBarComboBoxEvents_ChangeEventHandler(txtVariable_Change);
            }
            catch (System.Exception e)
            {
                Log.writeError(@"[XExplorer].addText_Variable", e);
            }
        }

        /// <summary>
        /// Gets an icon only; its tooltip is assigned in localizePage, like those of the following
        /// icon buttons.
        /// </summary>
        private void addButton_SelectFolder()
        {
            try
            {
                btnSelectFolder = addButton(oCommandBar.Controls, "btnSelectFolder", MsoButtonStyle.msoButtonIcon, 23, new _CommandBarButtonEvents_ClickEventHandler(btnSelectFolder_Click));
            }
            catch (System.Exception e)
            {
                Log.writeError(@"[XExplorer].addButton_SelectFolder", e);
            }
        }

        private void addButton_OpenExplorer()
        {
            try
            {
                btnOpenExplorer = addButton(oCommandBar.Controls, "btnOpenExplorer", MsoButtonStyle.msoButtonIcon, 1661, new _CommandBarButtonEvents_ClickEventHandler(btnOpenExplorer_Click));
                // The caption is product name plus " Explorer"; with icon style it is not shown on
                // the bar.
                btnOpenExplorer.Caption = Options.productName + " Explorer";
            }
            catch (System.Exception e)
            {
                Log.writeError(@"[XExplorer].addButton_OpenExplorer", e);
            }
        }

        private void addButton_BulkSelection()
        {
            try
            {
                btnBulkSelection = addButton(oCommandBar.Controls, "btnBulkSelection", MsoButtonStyle.msoButtonIcon, 1569, new _CommandBarButtonEvents_ClickEventHandler(btnBulkSelection_Click));
            }
            catch (System.Exception e)
            {
                Log.writeError(@"[XExplorer].addButton_BulkSelection", e);
            }
        }

        private void addButton_CdBurning()
        {
            try
            {
                btnCdBurning = addButton(oCommandBar.Controls, "btnCdBurning", MsoButtonStyle.msoButtonIcon, 3998, new _CommandBarButtonEvents_ClickEventHandler(btnCdBurning_Click));
            }
            catch (System.Exception e)
            {
                Log.writeError(@"[XExplorer].addButton_CdBurning", e);
            }
        }

        private void addButton_CreateAppointment()
        {
            try
            {
                btnCreateAppointment = addButton(oCommandBar.Controls, "btnCreateAppointment", MsoButtonStyle.msoButtonIcon, 1106, new _CommandBarButtonEvents_ClickEventHandler(btnCreateAppointment_Click));
                // Starts a new group on the bar for the four create buttons and the source toggle
                // after them.
                btnCreateAppointment.BeginGroup = true;
            }
            catch (System.Exception e)
            {
                Log.writeError(@"[XExplorer].addButton_CreateAppointment", e);
            }
        }

        private void addButton_CreateTask()
        {
            try
            {
                btnCreateTask = addButton(oCommandBar.Controls, "btnCreateTask", MsoButtonStyle.msoButtonIcon, 1100, new _CommandBarButtonEvents_ClickEventHandler(btnCreateTask_Click));
            }
            catch (System.Exception e)
            {
                Log.writeError(@"[XExplorer].addButton_CreateTask", e);
            }
        }

        private void addButton_CreateJournal()
        {
            try
            {
                btnCreateJournal = addButton(oCommandBar.Controls, "btnCreateJournal", MsoButtonStyle.msoButtonIcon, 1990, new _CommandBarButtonEvents_ClickEventHandler(btnCreateJournal_Click));
            }
            catch (System.Exception e)
            {
                Log.writeError(@"[XExplorer].addButton_CreateJournal", e);
            }
        }

        private void addButton_CreateContact()
        {
            try
            {
                btnCreateContact = addButton(oCommandBar.Controls, "btnCreateContact", MsoButtonStyle.msoButtonIcon, 1099, new _CommandBarButtonEvents_ClickEventHandler(btnCreateContact_Click));
            }
            catch (System.Exception e)
            {
                Log.writeError(@"[XExplorer].addButton_CreateContact", e);
            }
        }

        /// <summary>
        /// Quelle der Aktionen (Email oder Clipboard); FaceId und Tooltipp setzt setActionSource
        /// </summary>
        private void addButton_SelectSource()
        {
            try
            {
                // The face passed here is replaced as soon as localizePage calls setActionSource.
                btnSelectSource = addButton(oCommandBar.Controls, "btnSelectSource", MsoButtonStyle.msoButtonIcon, 24, new _CommandBarButtonEvents_ClickEventHandler(btnSelectSource_Click));
            }
            catch (System.Exception e)
            {
                Log.writeError(@"[XExplorer].addButton_SelectSource", e);
            }
        }

        /// <summary>
        /// das benutzerdefinierte Menü: Logo-Button (customButtons[0]) und Menü mit den Einträgen
        /// </summary>
        private void addMenu_Custom()
        {
            try
            {
                CustomMenu menu = Options.customMenu;
                // Name "logo.custom" gives a tag ending in "custom" with no number, which is why
                // btnCustomMenuLogo_Click handles that case apart.
                CommandBarButton btnLogo = addButton(oCommandBar.Controls, "logo.custom", MsoButtonStyle.msoButtonIcon, menu.FaceID, new _CommandBarButtonEvents_ClickEventHandler(btnCustomMenuLogo_Click));
                btnLogo.Caption = menu.Caption;
                // An icon file, when given, replaces the face set from FaceID.
                if (menu.IconPath != string.Empty)
                {
                    btnLogo.Picture = getImage(menu.IconPath);
                }
                btnLogo.BeginGroup = true;
                // The logo button fills slot 0, which the constructor reserved.
                customButtons[0] = btnLogo;

                CommandBarPopup popup = (CommandBarPopup)oCommandBar.Controls.Add(MsoControlType.msoControlPopup, omissing, omissing, omissing, true);
                popup.Tag = "talveren" + explorerID + ".customMenu";
                popup.Caption = menu.Caption;
                for (int i = 0; i < menu.Items.Count; i++)
                {
                    CustomControl customControl = (CustomControl)menu.Items[i];
                    // The tag suffix i is the item's index in menu.Items, which
                    // btnCustomMenu_Click reads back.
                    CommandBarButton item = addButton(popup.Controls, "menu.custom" + i, MsoButtonStyle.msoButtonIconAndCaption, customControl.FaceID, new _CommandBarButtonEvents_ClickEventHandler(btnCustomMenu_Click));
                    item.Caption = customControl.Caption;
                    if (customControl.IconPath != string.Empty)
                    {
                        item.Picture = getImage(customControl.IconPath);
                    }
                    // Disabled items are still created, so the indices of later items stay aligned
                    // with menu.Items.
                    item.Enabled = customControl.Enabled;
                    customMenu.Add(item);
                }
            }
            catch (System.Exception e)
            {
                Log.writeError(@"[XExplorer].addMenu_Custom", e);
            }
        }

        /// <summary>
        /// ein benutzerdefinierter Button; index ist seine Position in Options.customControls
        /// </summary>
        private void addButton_Custom(int index, CustomControl customControl)
        {
            try
            {
                // ControlType bestimmt die Darstellung: "Icon", "Caption" oder beides
                MsoButtonStyle style = MsoButtonStyle.msoButtonIconAndCaption;
                // Case-insensitive: "icon" and "ICON" both select icon style, "Caption" selects
                // caption style, and any other value keeps icon and caption.
                if (string.Compare(customControl.ControlType, "Icon", true) == 0)
                {
                    style = MsoButtonStyle.msoButtonIcon;
                }
                else if (string.Compare(customControl.ControlType, "Caption", true) == 0)
                {
                    style = MsoButtonStyle.msoButtonCaption;
                }
                // The tag suffix is the control's position in Options.customControls, e.g.
                // "talveren2.button.custom0" for the first one.
                CommandBarButton button = addButton(oCommandBar.Controls, "button.custom" + index, style, customControl.FaceID, new _CommandBarButtonEvents_ClickEventHandler(btnCustomButton_Click));
                button.Caption = customControl.Caption;
                // The tooltip repeats the caption, so icon-only buttons still have a readable tip.
                button.TooltipText = customControl.Caption;
                if (customControl.IconPath != string.Empty)
                {
                    button.Picture = getImage(customControl.IconPath);
                }
                // Only the first custom button starts a new group, separating the custom buttons
                // from the built-in ones.
                button.BeginGroup = (index == 0);
                button.Enabled = customControl.Enabled;
                // Appended after the logo slot, so control i normally ends up at customButtons[i +
                // 1].
                customButtons.Add(button);
            }
            catch (System.Exception e)
            {
                Log.writeError(@"[XExplorer].addButton_Custom", e);
            }
        }

        private void addButton_Help()
        {
            try
            {
                // Help starts the last group on the bar.
                btnHelp = addButton(oCommandBar.Controls, "btnHelp", MsoButtonStyle.msoButtonIcon, 49, new _CommandBarButtonEvents_ClickEventHandler(btnHelp_Click));
                btnHelp.BeginGroup = true;
            }
            catch (System.Exception e)
            {
                Log.writeError(@"[XExplorer].addButton_Help", e);
            }
        }

        /// <summary>
        /// jetzt alle Captions zuweisen
        /// </summary>
        private void localizePage()
        {
            // Runs at construction and after every options change; a missing control throws and
            // the remaining captions are skipped.
            try
            {
                // die Buttons erhalten ihre Überschriften in der jeweiligen Sprache
                btnTalveRen.TooltipText = Options.resourceManager.GetString("ttOpenOptions");
                miTalveRen.TooltipText = Options.resourceManager.GetString("ttTalveRenMenu");

                // da die Buttons nicht jedesmal gelöscht werden, jetzt alles umbenennen
                ddArchivingTemplates.Caption = Options.resourceManager.GetString("lblArchivingTemplates") + ":";
                ddArchivingTemplates.TooltipText = Options.resourceManager.GetString("ttSelectArchivingTemplate") + ":";

                // und die Tooltipps ändern
                btnSelectFolder.TooltipText = Options.resourceManager.GetString("ttSelectFolder");
                btnCdBurning.TooltipText = Options.resourceManager.GetString("ttCdBurning");
                btnBulkSelection.TooltipText = Options.resourceManager.GetString("ttArchiveFolder");
                btnCreateAppointment.TooltipText = Options.resourceManager.GetString("ttCreateAppointment");
                btnCreateTask.TooltipText = Options.resourceManager.GetString("ttCreateTask");
                btnCreateJournal.TooltipText = Options.resourceManager.GetString("ttCreateJournal");
                btnCreateContact.TooltipText = Options.resourceManager.GetString("ttCreateContact");
                // Every call resets the source to the configured default, so a toggled choice is
                // lost whenever options are reloaded.
                actionSource = Options.actionsDefaultSource;
                // false only refreshes icon and tooltip for the source just set, without toggling.
                setActionSource(false);
				
                btnHelp.TooltipText = Options.resourceManager.GetString("ttOpenHelp");

                // Captions setzen
                miOptions.Caption = Options.resourceManager.GetString("miOptions");
                miLogfile.Caption = Options.resourceManager.GetString("miLogFile");
                miHomepage.Caption = Options.resourceManager.GetString("miHomepage");
                miUpdate.Caption = Options.resourceManager.GetString("miUpdate");
                miRegistration.Caption = Options.resourceManager.GetString("miRegistration");
                miHelp.Caption = Options.resourceManager.GetString("miHelp");
                miSupportMessage.Caption = Options.resourceManager.GetString("miSupportMessage");
                miInfo.Caption = Options.resourceManager.GetString("miInfo");

                // The log entry is clickable only while logging is switched on in Options.
                miLogfile.Enabled = Options.log;
            }
            catch (System.Exception e)
            {
                Log.writeError(@"[XExplorer].localizePage", e);
            }
        }

        /// <summary>
        /// lädt die Archivierungsvorlagen in das DropDown
        /// </summary>
        private void loadArchivingTemplates()
        {
		    try
		    {
			    int intCount = 0;
                int maxTextLength = 0;

			    // Enabled here unconditionally; checkCurrentFolder decides afterwards whether it
			    // stays enabled.
			    ddArchivingTemplates.Enabled = true;
			    // The list is rebuilt from scratch, so a template chosen before the options change
			    // is no longer selected.
			    ddArchivingTemplates.Clear();

                // A new list keeps the invariant that archivingTemplates[k] is the template shown
                // at dropdown position k + 1.
                archivingTemplates = new ArrayList();

			    foreach(ArchivingTemplate archivingTemplate in Options.archivingTemplates)
			    {
				    if(archivingTemplate.Visible == true)
				    {
					    archivingTemplates.Add(archivingTemplate);
                        // Positions count from 1 upward over visible templates only, so hidden
                        // templates leave no gaps in the dropdown.
                        ddArchivingTemplates.AddItem(archivingTemplate.Name, (intCount += 1));
					    if(archivingTemplate.Name.Length > maxTextLength)
					    {
						    maxTextLength = archivingTemplate.Name.Length;
					    }
				    }
			    }

                // Names of 16 characters or less leave the width as it is; a 24-character name
                // gives 24 * 100 / 16 = 150.
                if(maxTextLength > 16)
                {
				    ddArchivingTemplates.DropDownWidth = maxTextLength * 100 / 16;
                }
		    }
		    catch (System.Exception e)
		    {
                Log.writeError(@"[XExplorer].loadArchivingTemplates", e);
		    }
        }

        /// <summary>
        /// lädt die Werte der Auswahlliste
        /// </summary>
        private void loadVariableProposedValues(CommandBarComboBox comboBox, bool usePropValues, string variable)
        {
            try
            {
                string[] arrPropV;
                int maxTextLength = 0;
                int intI=1;

                // Existing entries, including values typed earlier, are removed before the
                // proposed values are loaded again.
                comboBox.Clear();

                // Reads the archivingTemplate field, so callers must assign the cloned template
                // before calling this.
                if(usePropValues && archivingTemplate.ProposedValues != string.Empty)
                {
                    // Values may be separated by line breaks, semicolons or commas: "A; B\r\nC"
                    // splits into "A", " B\r" and "C", and the trim below turns them into "A", "B"
                    // and "C".
                    arrPropV = archivingTemplate.ProposedValues.Split(new char[]{'\n',';',','});
		            foreach (string strVal in arrPropV)
		            {
                        // Positions continue in intI, so folder names added below follow the
                        // proposed values.
                        comboBox.AddItem(strVal.Trim("\r\n;, ".ToCharArray()), intI++);
                        if(strVal.Trim("\r\n;, ".ToCharArray()).Length > maxTextLength)
                        {
                            maxTextLength = strVal.Trim("\r\n;, ".ToCharArray()).Length;
                        }
		            }
                }

                // nur die Verzeichnisse des Archivierungspfades anfügen, wenn es so angegeben ist
                if(archivingTemplate.ProposedValuesAddArchivingFolder && archivingTemplate.EmailPath.ToUpper ().IndexOf (variable) > -1)
                {
                    // The base path is everything before the marker: "D:\Archiv\<@VARIABLE@>\Mail"
                    // gives "D:\Archiv\", and the trailing backslash is trimmed before the
                    // directory is read.
                    string basePath = archivingTemplate.EmailPath.Substring(0, archivingTemplate.EmailPath.ToUpper ().IndexOf (variable));
                    
                    System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(basePath.TrimEnd('\\'));

                    // A missing base folder adds nothing and raises no error.
                    if(dir.Exists == true)
                    {
                        foreach(System.IO.DirectoryInfo subDir in dir.GetDirectories())
                        {
                            comboBox.AddItem(subDir.Name, intI++);

                            if(subDir.Name.Length > maxTextLength)
                            {
                                maxTextLength = subDir.Name.Length;
                            }
                        }
                    }
                }

                // die Breite anpassen
                if(maxTextLength > 16)
                {
                    // Same width rule as for the template dropdown, applied to the longest value
                    // or folder name added.
                    comboBox.DropDownWidth = maxTextLength * 100 / 16;
                }
            }
            catch (System.Exception e)
            {
                Log.writeError(@"[XExplorer].loadVariableProposedValues", e);
            }
        }

        /// <summary>
        /// überprüft, welche Dropdowns aktiv oder inaktiv geschalten werden müssen
        /// </summary>
        private void checkCurrentFolder()
        {
            // With licenseType -1, or when the explorer shows no folder, nothing is changed and
            // checkLicense's states stay.
            try
            {
                // sollte kein Lizenz-Typ aktiv sein, gibt es nichts zu Prüfen und irgendwelche Controls zu aktivieren
			    if(Options.licenseType != -1 && Connect.ApplicationObject.ActiveExplorer().CurrentFolder != null)
			    {
				    // bei einem E-Mail- oder Bereitstellungsordner aktivieren
				    if(Connect.ApplicationObject.ActiveExplorer().CurrentFolder.DefaultItemType == Microsoft.Office.Interop.Outlook.OlItemType.olMailItem ||
					    Connect.ApplicationObject.ActiveExplorer().CurrentFolder.DefaultItemType == Microsoft.Office.Interop.Outlook.OlItemType.olPostItem
                        )
                    {
                        // Mail and post folders allow archiving the selection, so the
                        // folder-choice button is always enabled here.
                        this.btnSelectFolder.Enabled = true;

					    // This counts all templates in Options, including hidden ones, while the
					    // dropdown shows only visible ones.
					    if(Options.archivingTemplates.Count > 0)
					    {
						    // The variable box is enabled only while the selected template's
						    // EmailPath contains the variable marker.
						    this.ddArchivingTemplates.Enabled = true;
						    // wenn eine Variable in der Vorlage verwendet wird, das Textfeld aktivieren
						    if(ddArchivingTemplates.ListIndex > 0)
						    {
							    // This reads the template currently selected in the dropdown.
							    if(((ArchivingTemplate)archivingTemplates[ddArchivingTemplates.ListIndex - 1]).EmailPath.ToUpper ().IndexOf (@"<@VARIABLE@>") > -1)
							    {
								    // Enabled because the selected template's path needs a value.
								    this.txtVariable.Enabled = true;
							    }
							    else
							    {
								    this.txtVariable.Enabled = false;
							    }
						    }
						    else
						    {
							    // No template selected, so there is nothing to enter.
							    this.txtVariable.Enabled = false;
						    }
					    }
					    else
					    {
						    // Without any templates both the dropdown and the variable box are
						    // switched off.
						    this.ddArchivingTemplates.Enabled = false;
						    this.txtVariable.Enabled = false;
					    }
                    		
					    // die Absolutbuttons und den Einzelexport aktivieren
					    if(Options.licenseType > 1)
					    {
						    // Only license types above 1 re-enable these buttons here; for 0 and 1
						    // they keep the state checkLicense gave them.
						    this.btnBulkSelection.Enabled = true;
						    this.btnCreateAppointment.Enabled = true;
						    this.btnCreateTask.Enabled = true;
						    this.btnCreateJournal.Enabled = true;
						    this.btnCreateContact.Enabled = true;
						    this.btnSelectSource.Enabled = true;
                            // Entering a mail folder resets the source to the configured default
                            // after a non-mail folder had forced it to 1.
                            actionSource = Options.actionsDefaultSource;

						    if(Options.cdBurning == true)
						    {
							    // Enabled only when burning is configured; this branch never
							    // disables the button.
							    this.btnCdBurning.Enabled = true;
						    }

                            // für die CustomControls ebenfalls
                            for(int i = 0; i < Options.customControls.Count; i++)
                            {
                                // customButtons[i + 1] is the button of customControls[i], because
                                // slot 0 belongs to the logo button.
                                CustomControl customControl = (CustomControl)Options.customControls[i];
                                if(customControl.Enabled == true && customControl.Archiving == true)
                                {
                                    ((CommandBarButton)customButtons[i + 1]).Enabled = true;
                                }
                            }
					    }
                    }
				    else
				    {
					    // wenn es nichts gibt, müssen die dropdowns deaktiviert werden
                        actionSource = 1;
					    // With actionSource forced to 1 just above, create buttons that stay
					    // enabled act without a selection; only the archiving controls are
					    // switched off.
					    this.ddArchivingTemplates.Enabled = false;
					    this.txtVariable.Enabled = false;
                        // jetzt kann man sowieso nichts tun, Buttons deaktivieren
                        this.btnSelectFolder.Enabled = false;
					    this.btnBulkSelection.Enabled = false;
					    this.btnCdBurning.Enabled = false;

                        // die CustomControls ebenfalls
                        for(int i = 0; i < Options.customControls.Count; i++)
                        {
                            // Only custom buttons that archive are disabled; launch-only custom
                            // buttons keep working in any folder.
                            CustomControl customControl = (CustomControl)Options.customControls[i];
                            if(customControl.Enabled == true && customControl.Archiving == true)
                            {
                                ((CommandBarButton)customButtons[i + 1]).Enabled = false;
                            }
                        }
				    }
			    }
			}
			catch (System.Exception e)
			{
                Log.writeError(@"[XExplorer].checkCurrentFolder", e);
			}
        }

        /// <summary>
        /// prüft die Lizenz bzw. den Lizenzstatus und (de)aktiviert entsprechende Buttons bzw. Menus
        /// </summary>
        private void checkLicense()
        {
            try
            {
                // -1 disables nearly everything except the homepage, registration and help
                // entries; every other value takes the default branch.
                switch(Options.licenseType)
                {
                    case -1:
                        // Registration stays usable, so an unregistered user can still reach the
                        // registration dialog through the menu.
                        miOptions.Enabled = false;
                        miLogfile.Enabled = false;
                        miUpdate.Enabled = false;
                        miSupportMessage.Enabled = false;
                        miInfo.Enabled = false;

                        btnTalveRen.Enabled = false;
				        this.ddArchivingTemplates.Enabled = false;
				        this.txtVariable.Enabled = false;
				        this.btnSelectFolder.Enabled = false;
				        this.btnOpenExplorer.Enabled = false;
				        this.btnBulkSelection.Enabled = false;
				        this.btnCdBurning.Enabled = false;
				        this.btnCreateAppointment.Enabled = false;
				        this.btnCreateTask.Enabled = false;
				        this.btnCreateJournal.Enabled = false;
				        this.btnCreateContact.Enabled = false;
				        this.btnSelectSource.Enabled = false;
                        
                        // die CustomControls ebenfalls
                        for(int i = 0; i < Options.customControls.Count; i++)
                        {
                            ((CommandBarButton)customButtons[i]).Enabled = false;
                        }
                        // The loop above walks customButtons from slot 0, the logo slot, up to
                        // customControls.Count - 1.
                        break;
                    // Covers 0, 1 and higher values; 1 is the restricted case below.
                    default:
                        miOptions.Enabled = true;
                        miUpdate.Enabled = true;
                        miSupportMessage.Enabled = true;
                        miInfo.Enabled = true;

                        btnTalveRen.Enabled = true;
				        this.ddArchivingTemplates.Enabled = true;
				        // Enabled regardless of the template; checkCurrentFolder, which runs after
				        // this, narrows it to templates that use a variable.
				        this.txtVariable.Enabled = true;
				        this.btnSelectFolder.Enabled = true;
				        this.btnOpenExplorer.Enabled = true;

                        // Type 1 keeps the basic archiving controls but disables the log entry,
                        // bulk selection, burning and the create buttons.
                        if(Options.licenseType == 1)
                        {
                            miLogfile.Enabled = false;
				            this.btnBulkSelection.Enabled = false;
				            this.btnCdBurning.Enabled = false;
				            this.btnCreateAppointment.Enabled = false;
				            this.btnCreateTask.Enabled = false;
				            this.btnCreateJournal.Enabled = false;
				            this.btnCreateContact.Enabled = false;
				            this.btnSelectSource.Enabled = false;
                        }
                        else
                        {
                            // Log entry follows the logging option, as in localizePage.
                            miLogfile.Enabled = Options.log;
                            this.btnBulkSelection.Enabled = true;
				            this.btnCreateAppointment.Enabled = true;
				            this.btnCreateTask.Enabled = true;
				            this.btnCreateJournal.Enabled = true;
				            this.btnCreateContact.Enabled = true;
				            this.btnSelectSource.Enabled = true;

				            // Burning is tied to the cdBurning option only for license types other
				            // than 1.
				            if(Options.cdBurning == true)
				            {
					            this.btnCdBurning.Enabled = true;
				            }
                            else
                            {
				                this.btnCdBurning.Enabled = false;
                            }
                        }
                        break;
                }
            }
            catch (System.Exception e)
            {
                Log.writeError(@"[XExplorer].checkLicense", e);
            }
        }

        /// <summary>
        /// ändert die Quelle der Outlook-Aktionen
        /// </summary>
        /// <param name="switchSource">Quelle umschalten oder nur aktuelle setzen</param>
        private void setActionSource(bool switchSource)
        {
            try
            {
                // Toggle maps 0 to 1 and any other value to 0.
                if(switchSource == true)
                {
                    if(actionSource == 0)
                    {
                        actionSource = 1;
                    }
                    else
                    {
                        actionSource = 0;
                    }
                }

                // Icon and tooltip show the source in use: Email for 0, Clipboard for 1.
                if(actionSource == 0)
                {
                    btnSelectSource.FaceId = 24;
                    btnSelectSource.TooltipText = Options.resourceManager.GetString("ttSelectSource") + " (Email)";
                }
                else
                {
                    btnSelectSource.FaceId = 22;
                    btnSelectSource.TooltipText = Options.resourceManager.GetString("ttSelectSource") + " (Clipboard)";
                }
            }
            catch (System.Exception e)
            {
                Log.writeError(@"[XExplorer].setActionSource", e);
            }
        }

        /// <summary>
        /// nach einer neuen Version von talveren suchen
        /// </summary>
        private int autoUpdateCheck()
        {
            // Returns 0 in every case; the outcome of the check arrives later through the
            // FilesChecked event.
            int result = 0;

            try
            {
                // um Fehler in der Anzeige zu vermeiden, wird es im Hintergrund gecheckt.
                autoUpdater.FilesChecked += new FilesCheckedEventHandler(filesChecked);
                // URL and language are copied from Options right before the thread starts.
                autoUpdater.DownloadURL = Options.downloadURL;
                autoUpdater.ProductLanguageCode = Options.languageCode;
                // A new Thread is a foreground thread unless IsBackground is set, so
                // CheckApplication runs to its end even if the explorer closes meanwhile.
                System.Threading.Thread myThread = new System.Threading.Thread(new System.Threading.ThreadStart(autoUpdater.CheckApplication));
                // The constructor returns immediately; filesChecked later moves the result to the
                // UI thread via uiControl.
                myThread.Start();
            }
            catch (System.Exception e)
            {
                Log.writeError(@"[XExplorer].autoUpdateCheck", e);
            }

            return result;
        }

        /// <summary>
        /// auf den Button weitere Updates bekommen
        /// </summary>
        private void filesChecked(object sender, FilesCheckedEventArgs e)
        {
            // das Ereignis kommt vom Thread der Update-Prüfung: auf dem UI-Thread weitermachen
            if (uiControl.InvokeRequired) { uiControl.BeginInvoke(new FilesCheckedEventHandler(filesChecked), sender, e); return; }
            // From here on the code runs on the thread that created uiControl, so toolbar captions
            // can be changed directly.
            try
            {
                // A positive count of new files marks an available update.
                if(e.NewFiles > 0)
                {
                    // The caption shows the event argument's string form in parentheses next to
                    // the name.
                    miUpdate.Caption = @"talveren Update (" + e.ToString() + ")";
                    // auch hier ein PopUp zeigen
                    new frmPopUp("", "talveren - AutoUpdate", Options.resourceManager.GetString("msgNewVersionAvailable"), "Update");
                }
                else
                {
                    // Resets the caption when no new files were found, removing an earlier count.
                    miUpdate.Caption = @"talveren Update";
                }
            }
            catch (System.Exception ex)
            {
                Log.writeError(@"[XExplorer].filesChecked", ex);
            }
        }

        /// <summary>
        /// die Grafik vom Plugin in das CommandBarButton setzen
        /// </summary>
        private stdole.IPictureDisp getImage(string imagePath)
        {
            // Stays null when loading fails, which the callers assign to Picture as it is.
            stdole.IPictureDisp picture = null;
            try
            {
                // The file is read as an icon, so other image formats throw and end in the catch
                // below.
                System.Drawing.Icon icon = new System.Drawing.Icon(imagePath);
			    System.Windows.Forms.ImageList imageList = new System.Windows.Forms.ImageList();
				// The ImageList turns the icon into an Image of its ImageSize, which is 16 by 16
				// pixels unless changed.
				imageList.Images.Add(icon);

				// Converts the image into the COM picture type that CommandBarButton.Picture
				// accepts.
				picture = ConvertImage.Convert(imageList.Images[0]);
            }
            catch (System.Exception e)
            {
				// The error text is shown to the user instead of being logged, and null is
				// returned.
				System.Windows.Forms.MessageBox.Show(e.Message);
			}

			// Either the converted picture or null.
			return picture;
		}

        #endregion

        #region protected EventMethods

        /// <summary>
        /// Protected and virtual, so a derived class can add its own handling or suppress the
        /// event.
        /// </summary>
        protected virtual void OnExplorerClosed(EventArgs e)
        {
            try
            {
                // With no subscribers the handler field is null and nothing is raised.
                if(explorerClosedHandler != null)
                {
                    // Subscribers receive this instance as sender, so they can tell which explorer
                    // closed, for example through its ID.
                    explorerClosedHandler(this, e);
                }
            }
            catch (System.Exception e2)
            {
                Log.writeError(@"[XExplorer].OnExplorerClosed", e2);
            }
        }
        #endregion
    }
}
