namespace VideoOS.DBExporterClient
{
    public unsafe partial class DBExportClient
    {
        ~DBExportClient()
        {
            Dispose(false);
        }

        /// <summary>
        /// Frees the native object that the constructor created; a second call does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (m_DBExportClient != null)
            {
                NativeModule.OperatorDelete(m_DBExportClient);
                m_DBExportClient = null;
            }
        }
    }
}
