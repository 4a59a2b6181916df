/*
 * Loads a small set of event sounds from the server into a DevExpress grid and lets the user play,
 * add, mark and delete them, then apply or discard the changes. Two structures are kept in step:
 * m_WavFiles holds each sound's audio bytes, and the grid's DataTable holds one display row per
 * sound, linked by the same ClientSoundID. Sounds loaded from the server keep their stored IDs,
 * and sounds added here get negative IDs taken from m_VirtualSoundID. LoadUI resets the panel into
 * view mode, the Edit button unlocks the flag column and the editing buttons, and Apply runs
 * StoreSound and then LoadUI so the grid is rebuilt from the server. Added WAV files are converted
 * to 8 kHz 16-bit mono with NAudio before they are stored.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

//Additional References
using AppLib;
using AppLib.lib;
using AppLib.IngressLib;
using System.Windows.Threading;
using System.Media;
using NAudio.Wave;
using DevExpress.Xpf.Editors;

namespace Ingress.systemsetting
{
    /// <summary>
    /// Interaction logic for pnlEvents_Sound.xaml
    /// </summary>
    public partial class pnlEvents_Sound : UserControl
    {
        /// <summary>
        /// Audio for each listed sound as a MemoryStream. SoundID matches the grid's ClientSoundID
        /// column, and PlaySound and DeleteSound look entries up by that ID. AddSound refuses to
        /// add once this list holds 5 entries, counting unsaved ones.
        /// </summary>
        protected List<EventSoundInfo> m_WavFiles;
        /// <summary>
        /// Source of IDs for sounds added before Apply. It is decremented before each use, so the
        /// first added sound gets -1, the next -2, and so on. StoreSound uploads exactly the
        /// entries whose SoundID is below zero.
        /// </summary>
        protected int m_VirtualSoundID;
        /// <summary>
        /// Key name from the last KeyDown on the grid, cleared on KeyUp, so it is non-empty only
        /// while a key is held. SharedGrid_MouseDown uses it to choose how flags change.
        /// </summary>
        protected string m_FocusKeyPressed;
        /// <summary>
        /// Language code the labels were last built for, so LoadUI rebuilds them only when
        /// SystemSettings.LanguageCode changes.
        /// </summary>
        protected string m_CurrentCultureCode;
        /// <summary>
        /// IDs of rows removed by DeleteSound. It is recreated with a single int column on every
        /// LoadUI.
        /// </summary>
        protected DataTable m_Deletions;

        /// <summary>
        /// Chooses how Play picks its sound: from the focused row in view mode, or from the single
        /// flagged row in edit mode.
        /// </summary>
        protected bool m_EditMode;
        /// <summary>
        /// Set true before playback starts and back to false on the worker thread once PlaySync
        /// returns. btnPlay_Click ignores clicks while it is true.
        /// </summary>
        protected bool m_playing;

        public pnlEvents_Sound()
        {
            m_WavFiles = new List<EventSoundInfo>();
            m_VirtualSoundID = 0;
            m_FocusKeyPressed = string.Empty;
            m_CurrentCultureCode = "";
            m_EditMode = false;
            m_playing = false;
            // The named grid and buttons exist only after this call, so the field setup above
            // touches no controls.
            InitializeComponent();
        }

        /// <summary>
        /// Populate UI after user selects this tabitem.
        /// </summary>
        public void LoadUI()
        {
            // Labels are rebuilt only when the global language differs from the one last applied,
            // and the new code is stored afterwards so the next call skips this.
            if (m_CurrentCultureCode != SystemSettings.LanguageCode)
            {
                PopulateMultilangual();
                m_CurrentCultureCode = SystemSettings.LanguageCode;
            }

            // Each load starts a fresh deletion table, dropping any IDs collected by earlier
            // deletes.
            m_Deletions = new DataTable();
            m_Deletions.Columns.Add(clsConst.ColNameClientSoundID, typeof(int));

            // Reset so that a flag left set by an earlier playback cannot make btnPlay_Click
            // ignore clicks after the reload.
            m_playing = false;
            LoadDefault();

            // The panel always returns to view mode here, whether it is reached from Apply, Cancel
            // or a tab change.
            SetControlVisibility_EditMode(false);
            m_EditMode = false;
            // Edit is available only when the user has the sound privilege. The other editing
            // buttons are hidden until Edit is pressed.
            btnEdit.IsEnabled = UserPrivilege.SystemSettings.Sound;
            // Runs after m_EditMode is cleared, so Play uses the view-mode rule: one focused and
            // selected row.
            ShowPlayButton();
        }


        /// <summary>
        /// Populate all data on this tabitem.
        /// </summary>
        protected void LoadDefault()
        {
            // Rebuilds both m_WavFiles and the grid table from GetAllSystemMedia. Each server
            // row's Base64 "Media" text is decoded into a stream, and a matching display row is
            // added with its flag cleared.
            try
            {
                m_WavFiles.Clear();
                // Same four columns that AddSound and DeleteSound build. The grid binds by these
                // names, so the three tables must keep identical columns.
                DataTable dtbl = new DataTable();
                dtbl.Columns.Add(clsConst.ColNameSoundNo, typeof(int));
                dtbl.Columns.Add(clsConst.ColNameClientSoundID, typeof(int));
                dtbl.Columns.Add(clsConst.ColNameSoundMediaName, typeof(string));
                dtbl.Columns.Add(clsConst.ColNameFlag, typeof(bool));

                // BeginDataUpdate is paired with the EndDataUpdate inside the using block. An
                // exception before that point is closed by the EndDataUpdate in the catch below.
                grdSound.BeginDataUpdate();

                using (DataTable dt = clsFuncs.GetAllSystemMedia())
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        // The "Media" column holds Base64 text. It is trimmed before decoding
                        // because FromBase64String rejects some surrounding characters. A bad
                        // value throws, and the catch below logs it and leaves the grid unfilled.
                        byte[] bytes = System.Convert.FromBase64String(row["Media"].ToString().Trim());
                        // The stream is rewound after writing. PlaySound also sets Position to 0
                        // before every playback.
                        MemoryStream strm = new MemoryStream();
                        strm.Write(bytes, 0, bytes.Length);
                        strm.Position = 0;

                        // Columns are read by position here: column 0 is the ID and column 2 is
                        // the display name. Only the audio is read by column name.
                        m_WavFiles.Add(new EventSoundInfo()
                        {
                            SoundID = clsCommon.ToInt(row[0].ToString()),
                            Media = strm,
                            MediaName = row[2].ToString()
                        });

                        DataRow dr = dtbl.NewRow();
                        // SoundNo is a 1-based display position, not an ID. Three server rows get
                        // 1, 2 and 3 whatever their stored IDs are.
                        dr[clsConst.ColNameSoundNo] = dtbl.Rows.Count + 1;
                        dr[clsConst.ColNameClientSoundID] = System.Convert.ToInt32(row[0]);
                        dr[clsConst.ColNameSoundMediaName] = row[2].ToString();
                        dr[clsConst.ColNameFlag] = false;
                        dtbl.Rows.Add(dr);
                    }
                    // The new table replaces the old one with nothing selected. CheckRowSelection
                    // then recomputes Play and Delete for the new rows.
                    grdSound.UnselectAll();
                    grdSound.ItemsSource = dtbl;
                    grdSound.EndDataUpdate();
                    grdSound.View.CommitEditing();
                    CheckRowSelection();

                    // Every loaded row starts unflagged, so the header check box is rebuilt
                    // unchecked.
                    SetViewHeaderChecked(false);
                }
            }            
            catch (Exception ex)
            {
                // Ends the update begun above, so the grid does not stay frozen after a failed
                // load.
                grdSound.EndDataUpdate();
                clsFuncs.WriteErrorLog(clsConst.Module_Version, "LoadDefault", clsConst.Level_Setup, ex.ToString());
            }
        }

        /// <summary>
        /// Adjust column names depending on the current selected language
        /// </summary>
        protected void PopulateMultilangual()
        {
            // The first five captions come from the multilingual lookup by label key. The last
            // three come straight from clsLanguage properties.
            grcNo.Header = clsFuncs.PopulateMultilangual(clsConst.Label_No);
            MediaName.Header = clsFuncs.PopulateMultilangual(clsConst.Label_Name); 
            btnAdd.Content = clsFuncs.PopulateMultilangual(clsConst.Button_Add);
            btnDelete.Content = clsFuncs.PopulateMultilangual(clsConst.Button_Delete2);
            btnPlay.Content = clsFuncs.PopulateMultilangual(clsConst.Button_Play);

            btnSave.Content = clsLanguage.Label_Apply;
            btnEdit.Content = clsLanguage.Label_Edit;
            btnCancel.Content = clsLanguage.Label_Cancel;
        }

        /// <summary>
        /// Also publishes the state through SystemSettings.IsEditState. Edit mode shows the Select1
        /// flag column and the Add, Delete, Apply and Cancel buttons, and hides Edit. View mode
        /// does the reverse.
        /// </summary>
        protected void SetControlVisibility_EditMode(bool status)
        {
            SystemSettings.IsEditState = status;
            if (status == true)
            {
                m_EditMode = status;
                Select1.Visible = status;
                btnDelete.Visibility = System.Windows.Visibility.Visible;
                btnAdd.Visibility = System.Windows.Visibility.Visible;
                btnSave.Visibility = System.Windows.Visibility.Visible;
                btnCancel.Visibility = System.Windows.Visibility.Visible;
                btnEdit.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                Select1.Visible = status;
                m_EditMode = status;
                btnDelete.Visibility = System.Windows.Visibility.Collapsed;
                btnAdd.Visibility = System.Windows.Visibility.Collapsed;
                btnSave.Visibility = System.Windows.Visibility.Collapsed;
                btnCancel.Visibility = System.Windows.Visibility.Collapsed;
                btnEdit.Visibility = System.Windows.Visibility.Visible;
            }            
        }

        /// <summary>
        /// Store the sound items
        /// </summary>
        public void StoreSound()
        {
            // Applies the panel's edits in two phases. First it sends the IDs of the rows still in
            // the grid to the removal call, or removes all media when the grid is empty. Then it
            // uploads each sound added since the last load. Upload runs only if the first phase
            // reports success, and every failure path restores the cursor and shows the same
            // failure message.
            try
            {
                this.Cursor = Cursors.Wait;

                //delete from database
                bool res = false;
                DataTable dt = null;
                // Reads the display text of ClientSoundID from every non-group row and joins them
                // with commas. Rows with IDs 4, 7 and -1 give "4,7,-1,", which then passes through
                // RemoveLastChar before use. Negative IDs of unsaved sounds are part of this list.
                if (grdSound.VisibleRowCount > 0)
                {
                    string ids = "";

                    for (int i = 0; i <= grdSound.VisibleRowCount - 1; i++)
                    {
                        int hnd = grdSound.GetRowHandleByVisibleIndex(i);
                        if (!grdSound.IsGroupRowHandle(hnd))
                        {
                            string id = grdSound.GetCellDisplayText(hnd, clsConst.ColNameClientSoundID);
                            if (id != "" && id != null)
                            {
                                ids += id + ",";
                            }
                        }
                    }

                    ids = clsCommon.RemoveLastChar(ids, 1);

                    // GetSystemMediaName gets the same ID list before RemoveSystemMediaByID runs.
                    // Its rows drive the Delete audit entries below, which are written only when
                    // removal succeeds.
                    dt = clsFuncs.GetSystemMediaName(ids);
                    res = clsFuncs.RemoveSystemMediaByID(ids);
                }
                else
                {                    
                    // Empty grid: the name query gets an empty list, and every stored media item
                    // is removed.
                    dt = clsFuncs.GetSystemMediaName("");
                    res = clsFuncs.RemoveAllSystemMedia();
                }

                if (res)
                {
                    // One Delete audit entry per returned row, named by the row's column 0. The
                    // selected tree node's Tag is cast to object[] and element 1 is logged as the
                    // parent.
                    foreach (DataRow row in dt.Rows)
                    {
                        clsFuncs.WriteAuditTrail_WithChildNoHyphen(clsConst.ClientLog_TableName.ClientConfig.ToString(),
                                                                    clsConst.ClientLog_EventType.Delete.ToString(),
                                                                    AppLib.IngressLib.SystemSettings.SystemUserID.ToString(),
                                                                    ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                                                                    clsConst.ClientLog_SourceModule_ServerMgt,
                                                                    row[0].ToString(),
                                                                    "", "", "",
                                                                    clsConst.ClientLog_Signature);
                    }

                    //then store to database
                    bool uploaded = true;
                    // Only sounds with negative IDs, meaning those added here, are uploaded. A
                    // failed upload does not stop the rest, and a single message reports any
                    // failures afterwards.
                    foreach (EventSoundInfo r in m_WavFiles)
                    {
                        if (r.SoundID < 0)
                        {
                            if (!UploadSoundToServer(r.MediaName, r.Media))
                                uploaded = false;
                        }
                    }
                    // The cursor is restored before the message box is shown, on this path and the
                    // two below.
                    this.Cursor = Cursors.Arrow;
                    if (!uploaded)
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(clsConst.Message_ApplyChangesFail), SystemSettings.SoftwareName,
                                    MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK, MessageBoxOptions.None);
                }
                else
                {
                    this.Cursor = Cursors.Arrow;
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(clsConst.Message_ApplyChangesFail), SystemSettings.SoftwareName,
                                    MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK, MessageBoxOptions.None);
                }                
            }
            catch (Exception ex)
            {                
                // Any exception, including one from a missing selected tree node, is logged, and
                // the user sees the same apply-failed message as a rejected removal.
                clsFuncs.WriteErrorLog(clsConst.Module_Version, clsConst.Method_StoreSound, clsConst.Level_Setup, ex.ToString());
                this.Cursor = Cursors.Arrow;
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(clsConst.Message_ApplyChangesFail), SystemSettings.SoftwareName,
                                    MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK, MessageBoxOptions.None);
            }
        }
        
        /// <summary>
        /// Converts the stream's bytes to Base64 and inserts them under medianame, then writes an
        /// Add audit entry only when the insert reports success. A rejected insert and any
        /// exception both return false, which StoreSound counts as a failed upload.
        /// </summary>
        protected bool UploadSoundToServer(string medianame, MemoryStream strm)
        {
            try
            {
                byte[] buf = clsCommon.ToByteArray(strm);
                if (clsFuncs.InsertSystemMedia(medianame, System.Convert.ToBase64String(buf)))
                {
                    clsFuncs.WriteAuditTrail_WithChildNoHyphen(clsConst.ClientLog_TableName.ClientConfig.ToString(),
                                                                clsConst.ClientLog_EventType.Add.ToString(),
                                                                AppLib.IngressLib.SystemSettings.SystemUserID.ToString(),
                                                                ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                                                                clsConst.ClientLog_SourceModule_ServerMgt,
                                                                medianame,
                                                                "", "", "",
                                                                clsConst.ClientLog_Signature);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// PlaySound calls MainWindow.DoEvents while it waits, so further clicks can be handled
        /// mid-playback. This check drops them instead of starting a second player.
        /// </summary>
        private void btnPlay_Click(object sender, RoutedEventArgs e)
        {
            if (m_playing) return;
            PlaySound();
        }

        /// <summary>
        /// Play wav file
        /// </summary>
        public void PlaySound()
        {
            // selected_id stays 0 when no data row is focused in view mode. The loop then plays
            // only a sound whose ID is 0, if one exists.
            int selected_id = 0;
            int array_row = 0;

            try
            {
                this.Cursor = Cursors.Wait;

                // View mode takes the focused row's ID. Edit mode takes the checked row from
                // GetCheckedRowHandle, and CheckRowSelection enables Play there only when exactly
                // one row is flagged.
                if (!m_EditMode)
                {
                    if (grdSound.View.FocusedRowHandle >= 0)
                        selected_id = clsCommon.ToInt(grdSound.GetFocusedRowCellValue(clsConst.ColNameClientSoundID).ToString());
                }
                else
                {
                    array_row = clsGridHelper.GetCheckedRowHandle(grdSound);
                    selected_id = clsCommon.ToInt(grdSound.GetCellValue(array_row, clsConst.ColNameClientSoundID).ToString());
                }

                // Only the first matching sound is played, and the loop stops after it.
                foreach (EventSoundInfo sound in m_WavFiles)
                {
                    if (sound.SoundID == selected_id)
                    {
                        m_playing = true;
                        // PlaySync blocks, so it runs on a BackgroundWorker thread. The UI thread
                        // polls every 100 ms and pumps events until the worker finishes, so this
                        // method returns only after the sound has ended.
                        using (BackgroundWorker worker = new BackgroundWorker())
                        {
                            worker.DoWork += delegate (object s, DoWorkEventArgs args)
                            {
                                using (SoundPlayer player = new SoundPlayer())
                                {
                                    // The player uses the same stream that m_WavFiles keeps,
                                    // rewound to 0, so the same sound can be played again from its
                                    // start.
                                    MemoryStream msAudio = sound.Media;
                                    msAudio.Position = 0;
                                    player.Stream = null; player.Stream = msAudio;
                                    player.PlaySync();
                                }
                                m_playing = false;
                            };

                            worker.RunWorkerAsync();
                            while (worker.IsBusy)
                            {
                                Thread.Sleep(100);
                                MainWindow.DoEvents();
                            }
                        }                            
                        break;
                    }
                }
            }
            catch (System.InvalidOperationException err)
            {
                // InvalidOperationException is only logged. Any other exception also shows a
                // file-not-found warning.
                clsFuncs.WriteErrorLog(clsConst.Method_UpperModule_Event, clsConst.Method_PlaySound, clsConst.Level_Event, err.ToString());
            }
            catch (Exception e2)
            {
                MainWindow.ShowMessageBox(clsConst.Message_FileNotFound, SystemSettings.SoftwareName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                clsFuncs.WriteErrorLog(clsConst.Module_Version, clsConst.Method_PlaySound, clsConst.Level_Setup, e2.ToString());
            }

            // Reached after both catch blocks, so the wait cursor is cleared whether playback
            // worked or not.
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Add wav file
        /// </summary>
        public void AddSound()
        {            
            try
            {
                // The limit of 5 counts the in-memory list, which includes unsaved additions and
                // excludes rows already deleted in this session.
                if (m_WavFiles.Count < 5)
                {
                    System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
                    // The dialog shows only .WAV files and requires the chosen file and its path
                    // to exist.
                    ofd.Filter = "Wave Audio Files (*.wav)|*.WAV";
                    ofd.CheckFileExists = true;
                    ofd.CheckPathExists = true;
                    ofd.InitialDirectory = @"C:\";
                    if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        FileInfo wavefile = new FileInfo(ofd.FileName);
                        long file_size = wavefile.Length;
                        // Size is measured in whole kilobytes of the original file, using integer
                        // division. With FileSize 500, a 511,999-byte file gives 499 and passes,
                        // while a 512,000-byte file gives 500 and is rejected.
                        if ((file_size / 1024) < SystemSettings.FileSize) // set maximum wav file size
                        {
                            // A null result means the file could not be read or converted, and the
                            // user is told the audio is invalid.
                            MemoryStream soundbuf = ConvertWavFile(ofd.FileName, ofd.SafeFileName);
                            if (soundbuf != null)
                            {
                                grdSound.BeginDataUpdate();
                                // Decremented before use, so the first sound added after startup
                                // gets ID -1.
                                m_VirtualSoundID -= 1;
                                m_WavFiles.Add(new EventSoundInfo()
                                {
                                    SoundID = m_VirtualSoundID,
                                    Media = soundbuf,
                                    MediaName = ofd.SafeFileName
                                });

                                DataTable dt = null;

                                // With visible rows, the grid's existing table is extended in
                                // place. Otherwise a new table is built with the same four columns
                                // as LoadDefault.
                                if (grdSound.VisibleRowCount > 0)
                                {
                                    dt = grdSound.ItemsSource as DataTable;
                                }
                                else
                                {
                                    dt = new DataTable();
                                    dt.Columns.Add(clsConst.ColNameSoundNo, typeof(int));
                                    dt.Columns.Add(clsConst.ColNameClientSoundID, typeof(int));
                                    dt.Columns.Add(clsConst.ColNameSoundMediaName, typeof(string));
                                    dt.Columns.Add(clsConst.ColNameFlag, typeof(bool));
                                }

                                DataRow dr = dt.NewRow();
                                // The new row is numbered after the existing rows: with 3 rows
                                // present it gets SoundNo 4.
                                dr[clsConst.ColNameSoundNo] = dt.Rows.Count + 1;
                                dr[clsConst.ColNameClientSoundID] = System.Convert.ToInt32(m_VirtualSoundID);
                                dr[clsConst.ColNameSoundMediaName] = ofd.SafeFileName;
                                dr[clsConst.ColNameFlag] = false;
                                dt.Rows.Add(dr);

                                // An empty grid ends with nothing focused. Otherwise focus and
                                // selection move to the first row, and the header is cleared
                                // because the new row starts unflagged.
                                if (grdSound.VisibleRowCount == 0)
                                {
                                    grdSound.UnselectAll();
                                    grdSound.View.FocusedRowHandle = -1;
                                }
                                else
                                {
                                    grdSound.View.FocusedRowHandle = 0;
                                    grdSound.SelectItem(0);
                                    SetViewHeaderChecked(false);
                                }

                                // Assigning the table and calling RefreshData make the grid show
                                // the added row before the data update begun above is ended.
                                grdSound.ItemsSource = dt;
                                grdSound.RefreshData();
                                grdSound.EndDataUpdate();
                            }
                            else
                            {
                                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(clsConst.Message_InvalidAudioFile), SystemSettings.SoftwareName,
                                    MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK, MessageBoxOptions.None);
                            }
                        }
                        else
                        {
                            MainWindow.ShowMessageBox((clsCommon.ShowStringMessage_AddItemName_NoBorder(clsFuncs.PopulateMultilangual(SystemSettings.LanguageCode, clsConst.Label_WavFileSize), SystemSettings.FileSize.ToString())), SystemSettings.SoftwareName,
                                MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK, MessageBoxOptions.None);
                        }
                    }

                    //Enable/disable Delete/Play button
                    CheckRowSelection();
                }
                else
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(clsConst.Message_MaximumSoundExceeded), SystemSettings.SoftwareName,
                        MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK, MessageBoxOptions.None);
                }   
            }
            catch(Exception ex)
            {
                clsFuncs.WriteErrorLog(clsConst.Module_Version, clsConst.Method_AddSound, clsConst.Level_Setup, ex.ToString());
            }
        }
        
        /// <summary>
        /// Reads the chosen WAV with NAudio and converts it to 8000 Hz, 16-bit, mono PCM. The
        /// result is written to a file with the same name under the startup folder's sound
        /// directory and read back into a new MemoryStream. Any exception returns null, which
        /// AddSound reports as an invalid audio file.
        /// </summary>
        protected MemoryStream ConvertWavFile(string filePath, string name)
        {
            try
            {
                using (var reader = new WaveFileReader(filePath))
                {
                    // 8000 samples per second at 2 bytes each and one channel comes to 16,000
                    // bytes per second, so a 10-second clip holds about 160,000 bytes of samples
                    // plus the header.
                    WaveFormat BaseFormat = new WaveFormat(8000, 16, 1);
                    using (WaveFormatConversionStream convertStream = new WaveFormatConversionStream(BaseFormat, reader))
                    {
                        string output = SystemSettings.StartupPath + @"\" + clsConst.folder_sound;
                        // CreateDirectory does nothing if the folder already exists, so this is
                        // safe to repeat on every add.
                        Directory.CreateDirectory(output);

                        output = output + @"\" + name;
                        // Writes the header and every converted sample. A file of the same name
                        // from an earlier add is replaced.
                        WaveFileWriter.CreateWaveFile(output, convertStream);

                        if (File.Exists(output))
                        {
                            MemoryStream buf = new MemoryStream();
                            // The whole file is read with one Read call sized to its length. The
                            // returned stream is left positioned at its end, and PlaySound rewinds
                            // it before use.
                            FileStream fs = new FileStream(output, FileMode.Open, FileAccess.Read);
                            byte[] bytes = new byte[fs.Length];
                            fs.Read(bytes, 0, (int)fs.Length);
                            buf.Write(bytes, 0, (int)fs.Length);

                            fs.Close();

                            return buf;
                        }
                    }
                }

                return null;
            }
            catch
            {
                return null;
            }
        }
                
        /// <summary>
        /// In edit mode this defers to CheckRowSelection. In view mode it applies the same rule
        /// CheckRowSelection uses there: rows exist, a data row is focused, and exactly one row is
        /// selected.
        /// </summary>
        protected void ShowPlayButton()
        {
            if (m_EditMode)
                CheckRowSelection();
            else
                btnPlay.IsEnabled = (grdSound.VisibleRowCount > 0 && grdSound.View.FocusedRowHandle >= 0 && grdSound.GetSelectedRowHandles().Length == 1);
        }
        
        /// <summary>
        /// Used to delete row(s) in the grid
        /// </summary>
        private void DeleteSound()
        {
            // Builds a replacement table from the unflagged rows and renumbers SoundNo from 1.
            // Each flagged row's ID goes into m_Deletions, and its sound is dropped from
            // m_WavFiles. With four rows and the second flagged, the three left are numbered 1, 2
            // and 3. Nothing reaches the server until Apply.
            DataTable dtbl = new DataTable();
            dtbl.Columns.Add(clsConst.ColNameSoundNo, typeof(int));
            dtbl.Columns.Add(clsConst.ColNameClientSoundID, typeof(int));
            dtbl.Columns.Add(clsConst.ColNameSoundMediaName, typeof(string));
            dtbl.Columns.Add(clsConst.ColNameFlag, typeof(bool));

            try
            {
                int hnd;
                for (int i = 0; i < grdSound.VisibleRowCount; i++)
                {
                    hnd = grdSound.GetRowHandleByVisibleIndex(i);
                    if (!grdSound.IsGroupRowHandle(hnd))
                    {
                        // The Flag cell is the edit-mode check box. True marks the row for
                        // removal.
                        bool value = System.Convert.ToBoolean(grdSound.GetCellValue(hnd, clsConst.ColNameFlag));
                        if (!value)
                        {
                            DataRow dr = dtbl.NewRow();
                            dr[clsConst.ColNameSoundNo] = dtbl.Rows.Count + 1;
                            dr[clsConst.ColNameClientSoundID] = System.Convert.ToInt32(grdSound.GetCellDisplayText(hnd, clsConst.ColNameClientSoundID));
                            dr[clsConst.ColNameSoundMediaName] = grdSound.GetCellDisplayText(hnd, clsConst.ColNameSoundMediaName).ToString();
                            dr[clsConst.ColNameFlag] = System.Convert.ToBoolean(grdSound.GetCellValue(hnd, clsConst.ColNameFlag));
                            dtbl.Rows.Add(dr);
                        }
                        else
                        {
                            DataRow dr = m_Deletions.NewRow();
                            dr[clsConst.ColNameClientSoundID] = System.Convert.ToInt32(grdSound.GetCellDisplayText(hnd, clsConst.ColNameClientSoundID));
                            m_Deletions.Rows.Add(dr);

                            // The first sound with this ID is removed, and the loop breaks at
                            // once, so the enumerator is never advanced after the list has
                            // changed.
                            foreach (EventSoundInfo sound in m_WavFiles)
                            {
                                // IDs are compared as text: SoundID.ToString() against the cell's
                                // display text.
                                if (sound.SoundID.ToString() == grdSound.GetCellDisplayText(hnd, clsConst.ColNameClientSoundID).ToString())
                                {
                                    m_WavFiles.Remove(sound);
                                    break;
                                }
                            }
                        }
                    }
                }

                // With every row deleted, the header check box is rebuilt unchecked.
                if (dtbl.Rows.Count == 0)
                {
                    SetViewHeaderChecked(false);
                }

                // The new table replaces the old one inside a data update, and selection is
                // cleared because the old row handles no longer apply.
                grdSound.BeginDataUpdate();
                grdSound.ItemsSource = dtbl;
                grdSound.UnselectAll();
                grdSound.EndDataUpdate();
                grdSound.View.CommitEditing();

                CheckRowSelection();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(clsConst.Module_Version, clsConst.Method_DeleteSound, clsConst.Level_Setup, ex.ToString());
            }
        }

        /// <summary>
        /// Used to enable/disable Delete and Play button on grid
        /// </summary>
        protected void CheckRowSelection()
        {
            // Counts flagged data rows. Delete is enabled when at least one row is flagged. In
            // edit mode Play needs exactly one flagged row, so two flags enable Delete but disable
            // Play. View mode uses the focused-row rule shared with ShowPlayButton.
            int count = 0;
            for (int i = 0; i < grdSound.VisibleRowCount; i++)
            {
                int hnd = grdSound.GetRowHandleByVisibleIndex(i);
                if (!grdSound.IsGroupRowHandle(hnd))
                {
                    bool value = System.Convert.ToBoolean(grdSound.GetCellValue(hnd, clsConst.ColNameFlag));
                    if (value)
                        count++;                   
                }
            }

            if (m_EditMode)
                btnPlay.IsEnabled = ((count == 1));
            else
                btnPlay.IsEnabled = (grdSound.VisibleRowCount > 0 && grdSound.View.FocusedRowHandle >= 0 && grdSound.GetSelectedRowHandles().Length == 1);

            btnDelete.IsEnabled = (count > 0);
        }

        //Called from Select Unselect All header checkbox.
        private void SetViewFlagboxes_ByCheckBoxHeader(bool status)
        {
            // Sets every data row's flag to status inside a single data update. The finally block
            // ends the update and refreshes the buttons even if a row fails.
            grdSound.BeginDataUpdate();
            
            try
            {
                for (int i = 0; i <= grdSound.VisibleRowCount - 1; i++)
                {
                    int hnd = grdSound.GetRowHandleByVisibleIndex(i);
                    if (!grdSound.IsGroupRowHandle(hnd))
                    {
                        grdSound.SetCellValue(hnd, clsConst.ColNameFlag, status);
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, clsConst.Method_SetViewFlagboxes_ByCheckBoxHeader, clsConst.Level_Setup, ex.ToString());
            }
            finally
            {
                grdSound.EndDataUpdate();
                CheckRowSelection();
            }
        }

        /// <summary>
        /// Counts the flagged rows, writes each true value back and commits the edit. The header is
        /// checked only when every visible row is flagged and there is at least one: three of three
        /// checks it, and an empty grid leaves it unchecked.
        /// </summary>
        protected void SetViewFlag()
        {
            int cnt = 0;

            try
            {
                for (int i = 0; i <= grdSound.VisibleRowCount - 1; i++)
                {
                    int hnd = grdSound.GetRowHandleByVisibleIndex(i);
                    if (!grdSound.IsGroupRowHandle(hnd))
                    {
                        bool value = clsCommon.ToBoolean(grdSound.GetCellValue(hnd, clsConst.ColNameFlag));

                        if (value)
                        {
                            cnt++;
                            grdSound.SetCellValue(hnd, clsConst.ColNameFlag, true);
                            grdSound.View.CommitEditing();
                        }
                    }
                }

                //If all items are now checked, check the checkbox in Select columns header.
                if (cnt == grdSound.VisibleRowCount && cnt != 0)
                    SetViewHeaderChecked(true);
                else
                    SetViewHeaderChecked(false);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, clsConst.Method_SetViewFlag, clsConst.Level_Setup, ex.ToString());
            }
        }

        //status – true for checked, false for unchecked
        protected void SetViewHeaderChecked(bool status)
        {
            try
            {
                // The header check box state is set by replacing the first column's header
                // template with a new one built for status, wired to Header_Click.
                grdSound.Columns[0].HeaderTemplate = Ingress.Classes.TreeViewControlHelper.CreateCheckTemplate(status, Header_Click);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, clsConst.Method_SetViewHeaderChecked, clsConst.Level_Setup, ex.ToString());
            }
        }

        /// <summary>
        /// LoadUI runs even after a failed apply, because StoreSound handles its own errors. The
        /// grid then shows what the server holds and returns to view mode.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                StoreSound();
                LoadUI();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, clsConst.Method_btnSave_Click, clsConst.Level_Event, ex.ToString());
            }
        }
        
        /// <summary>
        /// Shows the editing controls and recomputes Play and Delete for the flag-based rules. Any
        /// exception here is ignored.
        /// </summary>
        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SetControlVisibility_EditMode(true);
                m_EditMode = true;
                CheckRowSelection();
            }
            catch
            {

            }
        }
        
        /// <summary>
        /// Local additions and deletions are discarded by leaving edit mode and reloading
        /// everything from the server through LoadUI.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SetControlVisibility_EditMode(false);
                m_EditMode = false;
                LoadUI();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, clsConst.Method_btnCancel_Click, clsConst.Level_Event, ex.ToString());
            }
        }
        
        /// <summary>
        /// When Add button clicked
        /// </summary>
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            AddSound();
        }

        /// <summary>
        /// When Delete button clicked
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            DeleteSound();
        }
        
        /// <summary>
        /// When Select All / Unselect All checkbox is clicked on the header of the first column.
        /// </summary>
        private void Header_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // A checked header means all rows are flagged, so the click clears every flag and
                // the selection. Otherwise it flags and selects every row. The helper called here
                // also refreshes the buttons.
                CheckEdit check_box = sender as CheckEdit;

                if (check_box.IsChecked == true)
                {
                    SetViewFlagboxes_ByCheckBoxHeader(false);
                    grdSound.UnselectAll();
                }
                else
                {
                    SetViewFlagboxes_ByCheckBoxHeader(true);
                    grdSound.SelectAll();
                }

                grdSound.View.CommitEditing();
                grdSound.Focus();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, clsConst.Method_Header_Click, clsConst.Level_Setup, ex.ToString());
            }        
        }

        /// <summary>
        /// When the Check or Unchecked the flagchecked in the Flag column.
        /// </summary>
        private void FlagBox_Click(object sender, RoutedEventArgs e)
        {
            // Flags take effect only in edit mode, where the header state and buttons are
            // recomputed after each click.
            if (m_EditMode)
            {
                SetViewFlag();
                CheckRowSelection();
            }
        }
        
        /// <summary>
        /// When select cell is clicked.
        /// </summary>
        private void SharedGrid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Acts only in edit mode, using the key still held from SharedGrid_KeyDown. Enter or
            // Space toggles the focused row's flag. Up or Down clears every flag and then flags
            // exactly the selected rows. The header and buttons are refreshed in every case.
            if (!m_EditMode) return;        //not edit mode

            try
            {
                try
                {
                    if (m_FocusKeyPressed != "")
                    {
                        grdSound.BeginDataUpdate();
                        int selectedHnd = grdSound.View.FocusedRowHandle;
                        int selectedCnt = 0;
                        bool valueFlag = clsCommon.ToBoolean(grdSound.GetFocusedRowCellValue(clsConst.ColNameFlag));

                        if (m_FocusKeyPressed == "Enter" || m_FocusKeyPressed == "Space")
                        {
                            grdSound.SetFocusedRowCellValue(clsConst.ColNameFlag, !valueFlag);
                        }
                        else if (m_FocusKeyPressed == "Up" || m_FocusKeyPressed == "Down")
                        {
                            for (int i = 0; i < grdSound.VisibleRowCount; i++)
                            {
                                int hnd = grdSound.GetRowHandleByVisibleIndex(i);
                                if (!grdSound.IsGroupRowHandle(hnd))
                                {
                                    grdSound.SetCellValue(hnd, clsConst.ColNameFlag, false);
                                }
                            }

                            // With a DataTable as ItemsSource, the selected items are DataRowView
                            // objects, so writing the flag through them changes the bound table
                            // directly.
                            foreach (DataRowView row in grdSound.SelectedItems)
                            {
                                row[clsConst.ColNameFlag] = true;
                                selectedCnt++;
                            }
                        }
                        grdSound.EndDataUpdate();
                    }
                    SetViewFlag();
                    CheckRowSelection();
                }
                catch (Exception ex)
                {
                    clsFuncs.WriteErrorLog(SystemSettings.ModuleName, clsConst.Method_SharedGrid_MouseDown, clsConst.Level_Setup, ex.ToString());
                }
            }
            finally
            {
                grdSound.EndDataUpdate();
                grdSound.View.CommitEditing();
            }
        }
        
        /// <summary>
        /// Stores names such as "Enter", "Space", "Up" or "Down", which SharedGrid_MouseDown
        /// compares against.
        /// </summary>
        private void SharedGrid_KeyDown(object sender, KeyEventArgs e)
        {
            m_FocusKeyPressed = e.Key.ToString();
        }

        /// <summary>
        /// Clearing on release means a later mouse click with no key held changes no flags itself
        /// and only refreshes the header and buttons.
        /// </summary>
        private void SharedGrid_KeyUp(object sender, KeyEventArgs e)
        {
            m_FocusKeyPressed = "";
        }
        
    }       //end class

}       //end namespace
