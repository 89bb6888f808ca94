using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Configuration;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIF;
using Agilent.MassSpectrometry.GUI.Plot;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls
{
    ///<summary>
    /// Defines the parameters used for exporting a plot in the Quant UI.
    ///</summary>
    /// 
    public partial class ExportPlotParameters : MarshalByRefObject, IExportPlotParameters
    {
        //-------------------------------------------------------
        // private fields
        //-------------------------------------------------------
        #region private fields
 
        private const string CatError = "[ERROR] ExportPlot";

        /// <summary>
        /// Null by default; Export returns without writing anything until a path is set.
        /// </summary>
        private string m_filePath;
        /// <summary>
        /// The defaults describe a 1:1 zoom export of all panes to a bitmap, with a 5 x 5 inch page
        /// used only by FitToPage.
        /// </summary>
        private PrintPlotFitType m_fitType = PrintPlotFitType.ExplicitZoom;
        private bool m_allPanes = true; // default to all
        private float m_zoom = 1.0f;
        private SizeF m_pageSize = new SizeF(5.0f, 5.0f);
        private ImageFormat m_imageFormat = ImageFormat.Bmp;
        #endregion

        //-------------------------------------------------------
        // ctors
        //-------------------------------------------------------
        #region ctors

        /// <summary>
        /// Instantiates a new instance of the class
        /// </summary>
        public ExportPlotParameters() { }

        /// <summary>
        /// Instantiates a new instance of the class by copying
        /// existing params.
        /// </summary>
        /// <param name="parameters">parameters to copy</param>
        public ExportPlotParameters(IExportPlotParameters parameters)
        {
            // Copying a null source would leave every field at its default silently, so it is
            // rejected instead.
            if (null == parameters)
            {
                throw new ArgumentNullException("parameters");
            }
            m_filePath = parameters.FilePath;
            m_allPanes = parameters.AllPanes;
            m_fitType = parameters.FitType;
            m_zoom = parameters.Zoom;
            m_pageSize = parameters.PageSize;
            m_imageFormat = parameters.ImageFormat;
        }
 
        #endregion

        //-------------------------------------------------------
        // public methods IExportPlotParameters
        //-------------------------------------------------------
        #region public properties IExportPlotParameters
 
        ///<summary>
        /// The full path of the file that will be created
        /// during export.
        /// NOTE: default behavior is to overwrite existing
        ///</summary>
        ///
        public string FilePath
        {
            get
            {
                return m_filePath;
            }
            set
            {
                m_filePath = value;
            }
        }

        ///<summary>
        /// export all panes (or only an individual pane)
        ///</summary>
        ///
        public bool AllPanes
        {
            get
            {
                return m_allPanes;
            }
            set
            {
                m_allPanes = value;
            }
        }

        /// <summary>
        /// returns the print/export fit to page option
        /// </summary>
        public PrintPlotFitType FitType
        {
            get
            {
                return m_fitType;
            }
            set
            {
                m_fitType = value;
            }
        }

        /// <summary>
        /// The preview/print zoom.
        /// This value is ignored unless the <see cref="FitType" />
        /// property is set to <see cref="PrintPlotFitType.ExplicitZoom " />
        /// </summary>
        public float Zoom
        {
            get
            {
                return m_zoom;
            }
            set
            {
                m_zoom = value;
            }
        }

        /// <summary>
        /// The size of the page (in inches).
        /// This value is ignored unless the <see cref="FitType" />
        /// property is set to <see cref="PrintPlotFitType.FitToPage " />
        /// </summary>
        public SizeF PageSize
        {
            get
            {
                return m_pageSize;
            }
            set
            {
                m_pageSize = value;
            }
        }

        /// <summary>
        /// The export image format.
        /// </summary>
        public ImageFormat ImageFormat
        {
            get
            {
                return m_imageFormat;
            }
            set
            {
                m_imageFormat = value;
            }
        }
 
        #endregion
 
        //-------------------------------------------------------
        // public methods IExportPlotParameters
        //-------------------------------------------------------
        #region public methods IExportPlotParameters
       
        ///<summary>
        /// Performs the actual data export operation
        ///</summary>
        /// <param name="control">The plot control with plot data to export.</param>
        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public void Export(PlotControl control)
        {
            if (null == control) 
            {
                throw new ArgumentNullException("control");
            }

            // The field is read once so the whole export uses one path even if FilePath changes
            // while it runs.
            string filePath = m_filePath;
            if (null == filePath)
            {
                return;
            }

            // prepare output image
            Image outputImage = null;
            Graphics oImage = null;
            Stream stream = null;
            Matrix originalMatrix = null;
            Matrix newMatrix = null;

            try
            {
                // determine the [target pane] and its original size
                Pane targetPane = null;
                // When AllPanes is false and no pane is selected, targetPane stays null and the
                // whole plot is exported.
                if (!m_allPanes)
                {
                    foreach (Pane pane in control.Panes)
                    {
                        if (pane.Selected)
                        {
                            targetPane = pane;
                            break;
                        }
                    }
                }

                Rectangle rcControl = control.ClientRectangle;

                // determine target size of image
                Size sizeOutputImage = Size.Empty;
                Size drawSize = Size.Empty;
                float zoom = 1.0f;

                // Only ExplicitZoom scales the drawing; FitToPage keeps zoom at 1 and sizes the
                // image from the page instead.
                switch (m_fitType)
                {
                    case PrintPlotFitType.ExplicitZoom:
                        zoom = m_zoom;

                        // if not drawing all panes, an individual pane is being exported (use it's size instead of the entire control)
                        if (null == targetPane)
                        {
                            // A fractional size is rounded up to the next pixel, e.g. 401 px at
                            // zoom 1.5 gives 601.5, so 602; a whole size is kept.
                            sizeOutputImage.Width = (int)Math.Ceiling(rcControl.Width * zoom); // round up
                            sizeOutputImage.Height = (int)Math.Ceiling(rcControl.Height * zoom); // round up
                            drawSize = rcControl.Size;
                        }
                        else
                        {
                            sizeOutputImage.Width = (int)Math.Ceiling(targetPane.Width * zoom); // round up
                            sizeOutputImage.Height = (int)Math.Ceiling(targetPane.Height * zoom); // round up
                            drawSize = new Size(targetPane.Width, targetPane.Height);
                        }
                        break;

                    case PrintPlotFitType.FitToPage:
                        using (Graphics gControl = control.CreateGraphics())
                        {
                            // Page inches times screen DPI give pixels, e.g. 5 in at 96 DPI gives
                            // 480; drawSize equals the image so the chart fills the page.
                            sizeOutputImage.Width = (int)Math.Ceiling(m_pageSize.Width * gControl.DpiX); // round up
                            sizeOutputImage.Height = (int)Math.Ceiling(m_pageSize.Height * gControl.DpiY); // round up
                            drawSize = sizeOutputImage;
                        }
                        break;

                    // An unknown fit type exits without writing a file and without throwing.
                    default:
                        return;
                }

                // Create image
                if (ImageFormat.Emf.Equals(m_imageFormat))
                {
                    // FileMode.Create truncates an existing file, so EMF output always overwrites.
                    stream = new FileStream(filePath, FileMode.Create, FileAccess.Write);

                    using (Graphics gControl = control.CreateGraphics())
                    {
                        // The metafile takes its reference resolution from the control's device
                        // context, which has to be released even if construction throws.
                        IntPtr hdc = gControl.GetHdc();
                        try
                        {
                            outputImage = new Metafile(
                                stream,
                                hdc,
                                new Rectangle(0, 0, sizeOutputImage.Width, sizeOutputImage.Height),
                                MetafileFrameUnit.Pixel
                            );
                        }
                        finally
                        {
                            gControl.ReleaseHdc(hdc);
                        }
                    }
                }
                else
                {
                    // Every non-EMF format renders to a bitmap first and is only encoded when it
                    // is saved at the end.
                    outputImage = new Bitmap(sizeOutputImage.Width, sizeOutputImage.Height);
                }

                if (null != outputImage)
                {
                    // Prep graphic for drawing
                    oImage = Graphics.FromImage(outputImage);
                    // The transform is only touched when zoom is not 1, so the common case
                    // allocates no matrices.
                    if (1.0f != zoom)
                    {
                        originalMatrix = oImage.Transform;
                        newMatrix = originalMatrix.Clone();
                        newMatrix.Scale(zoom, zoom);
                        oImage.Transform = newMatrix;
                    }
                }

                if (null != oImage)
                {
                    // tell chart to draw itself to this image
                    if (null == targetPane)
                    {
                        // Drawing uses the unscaled size; the scale transform makes it fill the
                        // zoomed image.
                        control.DrawPageTo(oImage, new Rectangle(0, 0, drawSize.Width, drawSize.Height));
                    }
                    else
                    {
                        targetPane.DrawTo(oImage, 0, 0, drawSize.Width, drawSize.Height);
                    }

                    // release transformation
                    if (null != originalMatrix)
                    {
                        // The original transform is restored before the graphics is disposed, and
                        // the field is nulled so the finally block does not dispose it a second
                        // time.
                        oImage.Transform = originalMatrix;
                        originalMatrix.Dispose();
                        originalMatrix = null;
                    }

                    // release matrix
                    if (null != newMatrix)
                    {
                        newMatrix.Dispose();
                        newMatrix = null;
                    }

                    // release graphic
                    oImage.Dispose();
                    // Disposing the graphics flushes the metafile records before the image itself
                    // is disposed.
                    oImage = null;
                }

                // For bitmaps we need to create the file, metafiles have already been created
                if (outputImage is Bitmap)
                {
                    // Only bitmaps are saved here, because the metafile has already been written
                    // to the stream while it was drawn.
                    outputImage.Save(
                        filePath
                        , m_imageFormat
                    );
                }

            }
            catch (Exception exc)
            {
                // The exception is logged and then rethrown unchanged, so the caller still sees
                // the original failure.
                Trace.WriteLineIf(ts.TraceError, exc, CatError);
                throw;
            }
            finally
            {
                // This cleanup runs only when an exception skipped the normal release steps above.
                if (null != oImage)
                {
                    if (null != originalMatrix)
                    {
                        oImage.Transform = originalMatrix;
                    }
                    oImage.Dispose();
                }
                if (null != newMatrix)
                {
                    newMatrix.Dispose();
                }
                if (null != originalMatrix)
                {
                    originalMatrix.Dispose();
                }
                // The image is disposed before the stream is closed, so the metafile is finalized
                // while its stream is still open.
                if (null != outputImage)
                {
                    outputImage.Dispose();
                }
                if (null != stream)
                {
                    stream.Close();
                }
            }
        }
       
        /// <summary>
        /// Reads settings from configuration.
        /// </summary>
        public void ReadFromConfiguration()
        {
            m_allPanes = UIConfiguration.ExportGraphicsAllPanes;
            // Configuration stores only a fit-to-page flag, so any fit type other than FitToPage
            // is read back as ExplicitZoom.
            m_fitType = UIConfiguration.ExportGraphicsFitToPage ? PrintPlotFitType.FitToPage : PrintPlotFitType.ExplicitZoom;
            m_zoom = UIConfiguration.ExportGraphicsScale;
            m_pageSize = new SizeF(UIConfiguration.ExportGraphicsPageWidth, UIConfiguration.ExportGraphicsPageHeight);
            m_imageFormat = UIConfiguration.ExportGraphicsImageFormat;
        }

        /// <summary>
        /// Updates configuration with settings in the instance.
        /// </summary>
        public void SaveToConfiguration()
        {
            UIConfiguration.ExportGraphicsAllPanes = m_allPanes;
            // The enum is reduced to a bool here, which matches the mapping used in
            // ReadFromConfiguration.
            UIConfiguration.ExportGraphicsFitToPage = PrintPlotFitType.FitToPage == m_fitType;
            UIConfiguration.ExportGraphicsScale = m_zoom;
            UIConfiguration.ExportGraphicsPageWidth = m_pageSize.Width;
            UIConfiguration.ExportGraphicsPageHeight = m_pageSize.Height;
            UIConfiguration.ExportGraphicsImageFormat = m_imageFormat;
        }
        #endregion        
    }
}
