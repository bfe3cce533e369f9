/*
 * Button command that shows the PMR data query screen as a tabbed document in the workbench layout
 * service. It creates the frmPMRQuery form only when no tab with its name is open yet.
 */
using System;
using System.Windows.Forms;

using PELNOTEC.ENoss.Framework.AddIn.Base.AddIns.Codons;
using PELNOTEC.ENoss.Framework.Services;

namespace Mitavel.Zenderel.PMR
{
	/// <summary>
	/// Summary description for PMRQueryCmd.
	/// </summary>
	public class PMRQueryCmd : AbstractButtonCommand
	{
        /// <summary>
        /// DocumentTab名称。
        /// </summary>
        private readonly string tabbedDocumentName = "PMR数据查询";

        /// <summary>
        /// 图标文件路径。
        /// </summary>
        private readonly string imgPath = AppDomain.CurrentDomain.BaseDirectory +
            "Resources\\BitmapResources\\PMR数据查询.ico";

        /// <summary>
        /// QueryCmd窗体对象。.
        /// </summary>
        private frmPMRQuery frmPMRQuery = null;

		public PMRQueryCmd()
		{
		}

		public override void Run()
		{
            // The tab name is the lookup key and is also passed twice to CreateTabbedDocument. A
            // second Run finds the open tab and only shows it, while a tab the user has closed is
            // rebuilt with a new form.
            LayoutService layout = (LayoutService)ServiceManager.Services.GetService(
              typeof(LayoutService));
            //如果当前工作台窗口集合中没有存在该查询界面窗口，
            //则创建该窗口
            if (!layout.HasTabbedDocument(this.tabbedDocumentName))
            {
                frmPMRQuery = new frmPMRQuery();
                //将查询界面窗口控件frmPMRQuery加入当前工作台窗口集合中
                layout.CreateTabbedDocument(frmPMRQuery,
                   this.tabbedDocumentName, this.imgPath, this.tabbedDocumentName);
            }
            //最后显示该查询界面
            layout.ShowDocument(this.tabbedDocumentName);
		}
	}
}
