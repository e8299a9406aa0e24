/*
 * Turns a list of settings objects into input controls by reflecting over each object's public
 * properties and their attributes, then lays the controls out as docked pages. Setting BindSource
 * clears earlier state and runs RelationControl, which sorts fields into two stores. Shared fields
 * (admin name, email, site name, admin password) go into smartControls: one control per TabIndex,
 * holding one item per profile. All other fields go into profileControls, one list per profile.
 * LoadControls then builds a page for the shared fields and one page per profile. Edits flow back
 * to the properties from change events, and ValidateAll runs the shared fields' Validate methods.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using Obvenix.Entities;

namespace Obvenix.Controls
{
    /// <summary>
    /// All state lives in the collections created by Initialize. The constructor has to run it
    /// before any binding, because ClearBindControl calls Clear on them without null checks.
    /// </summary>
    public class SmartForm : UserControl
    {
        /// <summary>
        /// Shared fields indexed by attribute TabIndex, with unused slots left null. Each filled
        /// slot holds one SmartTextBox or SmartPasswordBox that gathers an item from every profile
        /// whose attribute uses that TabIndex.
        /// </summary>
        private List<Control> smartControls = null;
        /// <summary>
        /// Per-profile controls, each list indexed by TabIndex with null gaps. The keys survive
        /// ClearBindControl; only their lists are emptied.
        /// </summary>
        private Dictionary<ProfileBase, List<Control>> profileControls = null;
        private List<MethodInvoker> BindSyncDataHandler = null;
        /// <summary>
        /// Filled by LoadControls in display order and disposed by ClearBindControl on the next
        /// bind.
        /// </summary>
        private List<SmartFormPage> pages = null;
        private Label emptyTip;
        /// <summary>
        /// Profiles in display order; null makes the form show emptyTip instead of pages.
        /// </summary>
        private List<ProfileBase> bindSource = null;
        
        /// <summary>
		/// 表单构造函数。
		/// </summary>
        public SmartForm()
		{
			InitializeComponent();
            Initialize();
		}

        /// <summary>
        /// Initializes the component.
        /// </summary>
        private void InitializeComponent()
        {
            this.emptyTip = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // emptyTip
            // 
            this.emptyTip.AutoSize = true;
            this.emptyTip.Dock = System.Windows.Forms.DockStyle.Fill;
            this.emptyTip.Location = new System.Drawing.Point(0, 0);
            this.emptyTip.Name = "emptyTip";
            this.emptyTip.Padding = new System.Windows.Forms.Padding(10);
            this.emptyTip.Size = new System.Drawing.Size(159, 33);
            this.emptyTip.TabIndex = 0;
            this.emptyTip.Text = "未绑定任何可输入数据源";
            // 
            // SmartForm
            // 
            this.AutoScroll = true;
            this.Controls.Add(this.emptyTip);
            this.Name = "SmartForm";
            this.Size = new System.Drawing.Size(237, 211);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
		/// 绑定数据源。
		/// </summary>
        public List<ProfileBase> BindSource
        {
            // Every assignment rebuilds all controls from scratch, including when the same list is
            // assigned again.
            set { bindSource = value; ProfileBind(); }
        }

        /// <summary>
        /// Gets or sets the tip.
        /// </summary>
        /// <value>The tip.</value>
        [Browsable(true)]
        public ToolTip Tip
        {
            // Must be assigned before BindSource. SetTipText, ValidateAll and ClearErrorTip use it
            // without a null check; only ClearBindControl skips it when null.
            get;
            set;
        }

        /// <summary>
		/// 初始化。
		/// </summary>
        private void Initialize()
        {
            smartControls = new List<Control>();
            profileControls = new Dictionary<ProfileBase, List<Control>>();
            BindSyncDataHandler = new List<MethodInvoker>();
            pages = new List<SmartFormPage>();
        }

        /// <summary>
		/// 绑定数据源与其他控件。
		/// </summary>
        private void ProfileBind()
        {
            // Clearing first keeps controls from an earlier source from mixing with the new ones
            // in smartControls and pages.
            ClearBindControl();
            if (bindSource != null)
                RelationControl();
            else
                this.Controls.Add(emptyTip);

        }

        /// <summary>
		/// 根据绑定数据源生成对应的输入控件。
		/// </summary>
        private void RelationControl()
        {
            // Walks three nested levels: the profiles, their public properties, and every
            // attribute on each property, including inherited ones since GetCustomAttributes gets
            // true. The order of type tests matters. ICommonAttribute is tested first, so
            // AdminName, AdminEmail and SiteName, which are read as TextAttribute below, never
            // reach the general text branch. An attribute type matched by no branch ends the whole
            // bind with NotSupportedException.
            List<ProfileBase> list = bindSource; bool fristFlag; int index = -1;
            TextAttribute textAttr; SmartTextBox smartTextBox; object presetValue = null;
            InputControlValidateHandler textBoxValidateCallback;
            AdminPasswordAttribute adminPasswordAttr; SmartPasswordBox smartPasswordBox;
            InputControlValidateHandler pswBoxValidateCallback;
            PasswordAttribute passwordAttr; object presetVal;
            TextAttribute textAttr2; object textValue;

            foreach (ProfileBase profile in list)
            {
                // Captured by the validate closures, so Validate methods are looked up on the
                // profile's runtime type rather than on ProfileBase.
                Type profileType = profile.GetType();
                PropertyInfo[] profileProperties = profileType.GetProperties();
                //循环数据源（一条数据结构，一个Tab页）
                //循环数据源属性
                fristFlag = true;
                foreach (PropertyInfo profilePropertie in profileProperties)
                {
                    if (!fristFlag) { fristFlag = true; continue; }
                    index = -1;
                    foreach (Attribute propAttr in profilePropertie.GetCustomAttributes(true))
                    #region 添加控件操作
                    {
                        //判断属性上标注的特性类型，生成不同的控件实例。
                        //是否为公共的
                        if (propAttr is ICommonAttribute)
                        {
                            //特性类型
                            if (propAttr is AdminNameAttribute || propAttr is AdminEmailAttribute || propAttr is SiteNameAttribute)
                            {
                                textBoxValidateCallback = null;
                                //智能控件特性（AdminNameAttribute、AdminEmailAttribute）
                                #region 智能控件智能绑定
                                textAttr = propAttr as TextAttribute;
                                // Pads smartControls with null entries so the TabIndex slot can be
                                // read; see extendList for how far it grows.
                                extendList(smartControls, textAttr.TabIndex);
                                string propertyName = profilePropertie.Name;
                                // Fresh locals on each pass, so every closure created in this
                                // branch keeps this pass's profile and property.
                                ProfileBase tempProfile = profile;
                                //智能控件是否为空 （无内容）
                                if (smartControls[textAttr.TabIndex] == null)
                                {
                                    smartTextBox = new SmartTextBox();
                                    smartTextBox.Label = textAttr.Label;
                                    smartTextBox.Dock = DockStyle.Top;
                                    smartControls[textAttr.TabIndex] = smartTextBox;
                                    presetValue = profilePropertie.GetValue(profile, null);
                                    smartTextBox.Text = presetValue == null ? string.Empty : presetValue.ToString();
                                    smartTextBox.TabIndex = textAttr.TabIndex;

                                    smartTextBox.MainTextBox.TabIndex = textAttr.TabIndex;
                                    LabelTextBox labeTextBox = smartTextBox.MainTextBox;
                                    if (textBoxValidateCallback == null)
                                    {
                                        // The method lookup runs each time the callback is
                                        // invoked, not now. A missing ValidateX method therefore
                                        // surfaces as NotImplementedException at validation time.
                                        // GetMethod with a name alone is case-sensitive and finds
                                        // only public methods. A non-null return becomes the error
                                        // text; null means the value passed.
                                        textBoxValidateCallback = new InputControlValidateHandler(delegate()
                                        {
                                            //为主输入框设置验证回调函数。
                                            //反射查找验证函数。
                                            MethodInfo validateMethod = profileType.GetMethod("Validate" + propertyName);
                                            if (validateMethod == null)
                                                throw new NotImplementedException(string.Format("未找到Property::{0}的验证方法Validate{0}()。", propertyName));
                                            object result = validateMethod.Invoke(tempProfile, null);
                                            if (result != null)
                                                return result.ToString();
                                            else
                                                return null;
                                        });
                                    }
                                    labeTextBox.ValidateCallback = textBoxValidateCallback;
                                }
                                else if (smartControls[textAttr.TabIndex] != null && smartControls[textAttr.TabIndex] is SmartTextBox)
                                {
                                    smartTextBox = smartControls[textAttr.TabIndex] as SmartTextBox;
                                }
                                else
                                    throw new NotSupportedException("AdminNameAttribute/AdminEmailAttribute在智能控件索引对应的位置没有找到SmartTextBox类控件。请检查TabIndex属性。");
                                //绑定内容
                                SmartTextBoxItem smartItem = smartTextBox.Add(propAttr.TypeId.ToString(), profile.Name, textAttr.TipText);
                                presetValue = profilePropertie.GetValue(profile, null);
                                smartItem.Value = presetValue == null ? string.Empty : presetValue.ToString();
                                index = textAttr.TabIndex;
                                smartItem.TextBox.TabStop = false; // Windows.Forms
                                // Every text change writes the item's text into the profile
                                // property through reflection. The property must accept a string,
                                // or SetValue throws.
                                smartItem.TextBox.TextChanged += delegate(object sender, EventArgs e)
                                {
                                    tempProfile.GetType().GetProperty(propertyName).SetValue(tempProfile, smartItem.TextBox.Text, null);
                                };
                                // ValidateAll calls these per-item callbacks, not the main box
                                // callback, and places any error they return on the main box.
                                smartItem.TextBox.ValidateCallback = new InputControlValidateHandler(delegate()
                                {
                                    MethodInfo validateMethod = profileType.GetMethod("Validate" + propertyName);
                                    if (validateMethod == null)
                                        throw new NotImplementedException(string.Format("未找到Property::{0}的验证方法Validate{0}()。", propertyName));
                                    object result = validateMethod.Invoke(tempProfile, null);
                                    if (result != null)
                                        return result.ToString();
                                    else
                                        return null;
                                });
                                // The site name item shows the profile's Name, replacing the
                                // property value loaded above.
                                if (propAttr is SiteNameAttribute)
                                {
                                    smartItem.TextBox.TextBox.Text = profile.Name;
                                    smartTextBox.MainTextBox.TextBox.ImeMode = ImeMode.On; // 设置基本设置输入法显示为开启状态
                                    smartItem.TextBox.ImeMode = ImeMode.On;// 设置输入法为开启
                                }
                                #endregion
                            }
                            else if (propAttr is AdminPasswordAttribute)
                            {
                                // Mirrors the text branch, but with a SmartPasswordBox that is
                                // always created in create-password mode.
                                pswBoxValidateCallback = null;
                                #region 密码控件
                                //密码控件
                                adminPasswordAttr = propAttr as AdminPasswordAttribute;
                                extendList(smartControls,
                                    adminPasswordAttr.TabIndex);
                                string propertyName = profilePropertie.Name;
                                ProfileBase tempProfile = profile;
                                if (smartControls[adminPasswordAttr.TabIndex] == null)
                                {
                                    smartPasswordBox = new SmartPasswordBox();
                                    smartPasswordBox.Label = adminPasswordAttr.Label;
                                    smartPasswordBox.Dock = DockStyle.Top;
                                    smartPasswordBox.IsCreatePassword = true;
                                    smartControls[adminPasswordAttr.TabIndex] = smartPasswordBox;
                                    smartPasswordBox.TabIndex = adminPasswordAttr.TabIndex;

                                    smartPasswordBox.MainTextBox.TabIndex = adminPasswordAttr.TabIndex;
                                    LabelPasswordTextBox labePasswordBox = smartPasswordBox.MainTextBox;
                                    if (pswBoxValidateCallback == null)
                                    {
                                        pswBoxValidateCallback = new InputControlValidateHandler(delegate()
                                        {
                                            MethodInfo validateMethod = profileType.GetMethod("Validate" + propertyName);
                                            if (validateMethod == null)
                                                throw new NotImplementedException(string.Format("未找到Property::{0}的验证方法Validate{0}()。", propertyName));
                                            object result = validateMethod.Invoke(tempProfile, null);
                                            if (result != null)
                                                return result.ToString();
                                            else
                                                return null;
                                        });
                                    }
                                    labePasswordBox.ValidateCallback = pswBoxValidateCallback;
                                }
                                else if (smartControls[adminPasswordAttr.TabIndex] != null && smartControls[adminPasswordAttr.TabIndex] is SmartPasswordBox)
                                {
                                    smartPasswordBox = smartControls[adminPasswordAttr.TabIndex] as SmartPasswordBox;
                                }
                                else
                                    throw new NotSupportedException("AdminPasswordAttribute在智能控件索引对应的位置没有找到SmartPasswordTextBox类控件。请检查TabIndex属性。");
                                //绑定内容
                                SmartPasswordBoxItem smartPswItem = smartPasswordBox.Add(propAttr.TypeId.ToString(), profile.Name, adminPasswordAttr.TipText);
                                presetValue = profilePropertie.GetValue(profile, null);
                                index = adminPasswordAttr.TabIndex;
                                smartPswItem.TipText = adminPasswordAttr.TipText;
                                smartPswItem.Value = presetValue == null ? string.Empty : presetValue.ToString();
                                smartPswItem.TextBox.TabStop = false; // Windows.Forms
                                // Writes back on PasswordChanged rather than TextChanged, copying
                                // the item box's Text into the property.
                                smartPswItem.TextBox.PasswordChanged += delegate(object sender, EventArgs e)
                                {
                                    tempProfile.GetType().GetProperty(propertyName).SetValue(tempProfile, smartPswItem.TextBox.Text, null);
                                };
                                smartPswItem.TextBox.ValidateCallback = new InputControlValidateHandler(delegate()
                                {
                                    MethodInfo validateMethod = profileType.GetMethod("Validate" + propertyName);
                                    if (validateMethod == null)
                                        throw new NotImplementedException(string.Format("未找到Property::{0}的验证方法Validate{0}()。", propertyName));
                                    object result = validateMethod.Invoke(tempProfile, null);
                                    if (result != null)
                                        return result.ToString();
                                    else
                                        return null;
                                });
                                #endregion
                            }
                            else
                            {
                                // Any other ICommonAttribute has no shared-control handling and
                                // stops the bind.
                                throw new NotSupportedException(string.Format("[{0}]未找到支持代码，请核对。", propAttr.GetType().Name));
                            }
                        }
                        else if (propAttr is PasswordAttribute && !(propAttr is ICommonAttribute))
                        {
                            #region 常规密码控件
                            // A password field owned by one profile. Password and ConfirmPassword
                            // both start from the property value, so the two boxes begin equal.
                            passwordAttr = propAttr as PasswordAttribute;
                            LabelPasswordTextBox passwordTextBox = new LabelPasswordTextBox();
                            passwordTextBox.IsCreatePassword = passwordAttr.IsCreatePassword;
                            passwordTextBox.Label = passwordAttr.Label;
                            passwordTextBox.Name = passwordAttr.TypeId.ToString();
                            passwordTextBox.TipText = passwordAttr.TipText;
                            presetVal = profilePropertie.GetValue(profile, null);
                            passwordTextBox.Password = passwordTextBox.ConfirmPassword = presetVal == null ? string.Empty : presetVal.ToString();
                            string propertyName = profilePropertie.Name;
                            index = passwordAttr.TabIndex;
                            passwordTextBox.TabIndex = index;
                            passwordTextBox.PasswordChanged += delegate(object sender, EventArgs e)
                             {
                                 profileType.GetProperty(propertyName).SetValue(profile, passwordTextBox.Text, null);
                             };
                            passwordTextBox.ValidateCallback = new InputControlValidateHandler(delegate()
                            {
                                // Unlike the shared branches, this lookup ignores case and is
                                // limited to public instance methods. For property Name,
                                // ValidateName and validatename both match. The callback runs
                                // against profile directly.
                                MethodInfo validateMethod = profileType.GetMethod("validate" + propertyName, BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance);
                                if (validateMethod == null)
                                    throw new NotImplementedException(string.Format("未找到Property::{0}的验证方法Validate{0}()。", propertyName));
                                object result = validateMethod.Invoke(profile, null);
                                if (result != null)
                                    return result.ToString();
                                else
                                    return null;
                            });
                            // Stores the control in the profile's own list at its TabIndex. A
                            // second attribute with the same TabIndex on one profile replaces the
                            // first.
                            createControlContains(profile);
                            extendList(profileControls[profile], passwordAttr.TabIndex);
                            profileControls[profile][passwordAttr.TabIndex] = passwordTextBox;
                            #endregion
                        }
                        else if (propAttr is TextAttribute && !(propAttr is ICommandExecutor))
                        {
                            #region 常规文本控件
                            //常规文本控件
                            textAttr2 = propAttr as TextAttribute;
                            LabelTextBox labelTextBox = new LabelTextBox();
                            labelTextBox.Label = textAttr2.Label;
                            labelTextBox.Name = textAttr2.TypeId.ToString();
                            labelTextBox.TipText = textAttr2.TipText;
                            textValue = profilePropertie.GetValue(profile, null);
                            labelTextBox.Text = textValue == null ? string.Empty : textValue.ToString();
                            index = textAttr2.TabIndex;
                            // The tab index goes on the inner TextBox; the wrapper's own TabIndex
                            // is left unchanged.
                            labelTextBox.TextBox.TabIndex = index; // Windows.Forms.Control
                            string propertyName = profilePropertie.Name;
                            labelTextBox.TextChanged += delegate(object sender, EventArgs e)
                            {
                                profileType.GetProperty(propertyName).SetValue(profile, labelTextBox.Text, null);
                            };
                            labelTextBox.ValidateCallback = new InputControlValidateHandler(delegate()
                            {
                                MethodInfo validateMethod = profileType.GetMethod("validate" + propertyName, BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance);
                                if (validateMethod == null)
                                    throw new NotImplementedException(string.Format("未找到Property::{0}的验证方法Validate{0}()。", propertyName));
                                object result = validateMethod.Invoke(profile, null);
                                if (result != null)
                                    return result.ToString();
                                else
                                    return null;
                            });
                            createControlContains(profile);
                            extendList(profileControls[profile], textAttr2.TabIndex);
                            profileControls[profile][textAttr2.TabIndex] = labelTextBox;
                            #endregion
                        }
                        else if (propAttr is CheckBoxGroupAttribute)
                        {
                            #region 多选组
                            // Options come from the attribute's DataSource. Every check change
                            // stores the whole CheckedValues array in the property.
                            CheckBoxGroupAttribute cbgAttr = propAttr as CheckBoxGroupAttribute;
                            CheckBoxGroup cbox = new CheckBoxGroup();
                            cbox.Title = cbgAttr.Label;
                            cbox.DataSource = cbgAttr.DataSource;
                            string propertyName = profilePropertie.Name;
                            index = cbgAttr.TabIndex;
                            cbox.TabIndex = index;
                            cbox.CheckedChanged += delegate(object sender, EventArgs e)
                            {
                                profileType.GetProperty(propertyName).SetValue(profile, cbox.CheckedValues, null);
                            };
                            cbox.ValidateCallback = new InputControlValidateHandler(delegate()
                            {
                                // With MinSelectedAmount 2 and one box checked, a message box
                                // opens and the returned text reports 1 below 2. With a minimum of
                                // 0 this check never fails.
                                if (cbox.CheckedValues.Length < cbgAttr.MinSelectedAmount)
                                {
                                    MessageBox.Show(this, string.Format("{0} 选项必须大于等于{1}项。", cbgAttr.Label, cbgAttr.MinSelectedAmount), "选项过少", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return string.Format("当前选中数目({0})小于要求最低选中项数({1})", cbox.CheckedValues.Length, cbgAttr.MinSelectedAmount);
                                }
                                return null;
                            });
                            createControlContains(profile);
                            extendList(profileControls[profile], cbgAttr.TabIndex);
                            profileControls[profile][cbgAttr.TabIndex] = cbox;
                            #endregion
                        }
                        else if (propAttr is RadioButtonGroupAttribute)
                        {
                            #region 单选组
                            // The property receives SelectedItem.Key, which RadioButtonGroup takes
                            // from the button's Name, that is, the DataSource key.
                            RadioButtonGroupAttribute rbgAttr = propAttr as RadioButtonGroupAttribute;
                            RadioButtonGroup rbox = new RadioButtonGroup();
                            rbox.Title = rbgAttr.Label;
                            // DataSource is assigned before SelectedChanged is hooked. So the
                            // first option that DataBind checks is not written to the property;
                            // only later selections are.
                            rbox.DataSource = rbgAttr.DataSource;
                            index = rbgAttr.TabIndex;
                            rbox.TabIndex = index;
                            string propertyName = profilePropertie.Name;
                            rbox.SelectedChanged += delegate(object sender, EventArgs e)
                            {
                                profileType.GetProperty(propertyName).SetValue(profile, rbox.SelectedItem.Key, null);
                            };
                            createControlContains(profile);
                            extendList(profileControls[profile], rbgAttr.TabIndex);
                            profileControls[profile][rbgAttr.TabIndex] = rbox;
                            #endregion
                        }
                        else if (propAttr is BindAttribute) { }
                        else if (propAttr is ListAttribute)
                        {
                            // List and node list attributes have no control here and abort the
                            // bind.
                            throw new NotImplementedException("ListAttribute");
                        }
                        else if (propAttr is NodeListAttribute)
                        {
                            throw new NotImplementedException("NodeListAttribute");
                        }
                        else
                            throw new NotSupportedException(string.Format("未找到[{0}]类型实现代码，请检查。", propAttr.GetType().Name));
                    }
                    #endregion
                }
            }
            //把智能控件中的控件添加到pages集中
            LoadControls();
        }

        /// <summary>
        /// Loads the controls.
        /// </summary>
        private void LoadControls()
        {
            // Builds the page list in display order: shared fields first, then one page per
            // profile in bindSource order. Profiles without controls are skipped.
            if (pages == null) { pages = new List<SmartFormPage>(); }

            // 智能控件处理
            if (smartControls != null && smartControls.Count > 0)
            {
                SmartFormPage newPage = new SmartFormPage();
                newPage.Dock = DockStyle.Top;
                pages.Add(newPage);
                // Null slots left by extendList are skipped, and each shared control's TabIndex is
                // reset to its slot number.
                for (int i = 0; i < smartControls.Count; i++)
                {
                    if (smartControls[i] != null)
                    {
                        smartControls[i].TabIndex = i;
                        newPage.Items.Add(smartControls[i]);
                        SetTipText(smartControls[i]);
                    }
                }
                pages.Add(newPage);
            }

            // Page order follows bindSource, not dictionary order. Keys left over from an earlier
            // source are never looked up.
            foreach (ProfileBase profile in bindSource)
            {
                if (profileControls.ContainsKey(profile))
                {
                    SmartFormPage newPage = new SmartFormPage();
                    // Walks the profile's list from its highest TabIndex down to slot 0.
                    for (int i = profileControls[profile].Count - 1; i >= 0; i--)
                    {
                        newPage.Items.Add(profileControls[profile][i]);
                        SetTipText(profileControls[profile][i]);
                    }
                    if (newPage.Items.Count > 0)
                        pages.Add(newPage);
                }
            }

            //加载控件
            this.Controls.Clear();
            if (pages.Count == 0)
            {
                this.Controls.Add(emptyTip);
            }
            else
            {
                // WinForms docks the most recently added Top-docked control first, at the top.
                // Adding from last to first therefore puts pages[0] at the top of the form.
                for (int i = pages.Count - 1; i >= 0; i--)
                {
                    pages[i].Dock = DockStyle.Top;
                    this.Controls.Add(pages[i]);
                }
            }
        }

        /// <summary>
        /// Sets the tip text.
        /// </summary>
        /// <param name="control">The control.</param>
        private void SetTipText(Control control)
        {
            // ITipControl instances get their own TipText; the Smart* boxes, which take their tips
            // from their items, get an empty one. Controls ToolTip cannot extend get none.
            if (control is ITipControl)
            {
                ITipControl tipControl = control as ITipControl;

                Tip.SetTipText(tipControl, tipControl.TipText);
            }
            else if (Tip.CanExtend(control))
                Tip.SetTipText(control, string.Empty);
        }

        /// <summary>
        /// Clears the error tip.
        /// </summary>
        public void ClearErrorTip()
        {
            // Needs Tip to be set; there is no null check here.
            this.Tip.ClearErrorTip();
        }

        /// <summary>
        /// Clears the bind control.
        /// </summary>
        private void ClearBindControl()
        {
            if (this.Tip != null) this.Tip.Clear();
            smartControls.Clear();
            // Profile keys stay in the dictionary with empty lists; createControlContains reuses
            // them on the next bind.
            foreach (ProfileBase profile in profileControls.Keys)
            { profileControls[profile].Clear(); }
            BindSyncDataHandler.Clear();

            // Disposing each page also takes it out of this control's Controls collection.
            foreach (SmartFormPage page in pages)
            {
                page.Items.Clear();
                page.Dispose();
            }
            pages.Clear();
        }

        /// <summary>
		/// 验证所有控件的输入值是否合法。
		/// </summary>
		public bool ValidateAll()
        {
            // Runs every check rather than stopping at the first failure, so all error tips show
            // at once, and any failure makes the result false. Only the shared controls in
            // smartControls are walked. Example: if one item's callback returns an error and
            // another returns null, one error tip lands on the shared main box and the method
            // returns false.
            bool allValid = true;
            for (int i = 0; i < smartControls.Count; i++)
            {
                if (smartControls[i] is SmartTextBox)
                {
                    SmartTextBox sltb = smartControls[i] as SmartTextBox;
                    if (sltb != null)
                    {
                        for (int j = 0; j < sltb.Items.Count; j++)
                        {
                            if (sltb.Items[j].TextBox.ValidateCallback != null)
                            {
                                string err = sltb.Items[j].TextBox.ValidateCallback();
                                if (!string.IsNullOrEmpty(err))
                                { allValid = false; Tip.AddErrorTip(sltb.MainTextBox, err); }
                            }
                        }
                    }
                }
                else if (smartControls[i] is SmartPasswordBox)
                {
                    SmartPasswordBox sltb = smartControls[i] as SmartPasswordBox;
                    if (sltb != null)
                    {
                        for (int j = 0; j < sltb.Items.Count; j++)
                        {
                            //验证密码框的验证密码与密码是否一致。
                            if (!sltb.Items[j].TextBox.ValidateConfirmPassword())
                            { allValid = false; Tip.AddErrorTip(sltb.MainTextBox.ConfirmPasswordTextBox, "两次输入的密码不一致"); }
                            else if (sltb.Items[j].TextBox.ValidateCallback != null)
                            {
                                string err = sltb.Items[j].TextBox.ValidateCallback();
                                if (!string.IsNullOrEmpty(err))
                                { allValid = false; Tip.AddErrorTip(sltb.MainTextBox.PasswordTextBox, err); }
                            }
                        }
                    }
                }
            }
            return allValid;
        }

        /// <summary>
        /// Extends the list.
        /// </summary>
        /// <param name="os">The os.</param>
        /// <param name="index">The index.</param>
        private void extendList(List<Control> os, int index)
        {
            // Pads os with nulls until slot index exists. From an empty list with index 2 it adds
            // slots 0, 1 and 2; when slot index already exists, nothing is added.
            for (int i = os.Count; i <= index; i++)
            {
                os.Add(null);
            }
        }

        /// <summary>
        /// Creates the control container of the profile.
        /// </summary>
        /// <param name="profile">The profile.</param>
        private void createControlContains(ProfileBase profile)
        {
            // Also replaces a null list, so callers can index profileControls[profile] immediately
            // after.
            if (!profileControls.ContainsKey(profile))
                profileControls.Add(profile, new List<Control>());
            else if (profileControls[profile] == null)
                profileControls[profile] = new List<Control>();
        }
    }
}
