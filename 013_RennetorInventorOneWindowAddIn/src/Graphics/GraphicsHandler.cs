namespace Rennetor.InventorOneWindowAddIn.Graphics
{
    /// <summary>
    /// The desktop's plots drawn into the modelling document's client graphics.
    /// </summary>
    internal class GraphicsHandler
    {
        private readonly TargetModellingDocument m_target;

        public GraphicsHandler(TargetModellingDocument target)
        {
            m_target = target;
        }

        /// <summary>
        /// One line of render statistics: the document, its client graphics and data sets.
        /// </summary>
        public string GetCurrentPlotInformation()
        {
            if (m_target.Document == null)
            {
                return "no modelling document";
            }
            return string.Format("{0}: {1} client graphics, {2} graphics data sets, {3} bodies",
                                 m_target.Document.DisplayName, m_target.ClientGraphicsCollection.Count,
                                 m_target.GraphicsDataSetsCollection.Count, m_target.SurfaceBodies.Count);
        }
    }
}
