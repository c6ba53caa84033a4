namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using GALVEFEN.MobileFramework.Data;
    using TableAttribute = SQLite.TableAttribute;
    using PrimaryKeyAttribute = SQLite.PrimaryKeyAttribute;
    using IgnoreAttribute = SQLite.IgnoreAttribute;

    /// <summary>
    /// WebViewRegisterViewModel.cs.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class WebViewRegisterViewModel : BaseViewModel
    {
        /// <summary>
        /// The list question grouped.
        /// </summary>
        private IList<TroubleShootingViewModelItem> listQuestionGrouped;
        private Stream fileTableShootingQuestion;

        /// <summary>
        /// The list general CSV.
        /// </summary>
        private IList<TroubleShootingViewModelItem> listGeneralCsv;

        /// <summary>
        /// NavigateToTroubleshootingQuestionDetail.
        /// </summary>
        public ICommand NavigateToTroubleshootingQuestionDetail;

        /// <summary>
        /// User Name.
        /// </summary>
        public string Name;

        /// <summary>
        /// User Surname.
        /// </summary>
        public string Surname;

        /// <summary>
        /// Machine serial number.
        /// </summary>
        public string SerialNumber;

        /// <summary>
        /// The country code.
        /// </summary>
        public string CountryCode;

        /// <summary>
        /// Usier Email.
        /// </summary>
        public string Email;

        /// <summary>
        /// URL Register.
        /// </summary>
        public string URL_REGISTER_PAGE;

        /// <summary>
        /// URL Close Register page.
        /// </summary>
        public string URL_CLOSE_WEB_PAGE;

        /// <summary>
        /// Gets or sets CloseWebView.
        /// </summary>
        public ICommand CloseWebView
        {
            get;
            set;
        }

        /// <summary>
        /// The user registration.
        /// </summary>
        private Registration registrationUser
        {
            get;
            set;
        }

        /// <summary>
        /// The database.
        /// </summary>
        private IDatabase Database;

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="GALVEFEN.Bravedor.CoffeeMachine.Core.WebViewRegisterViewModel"/> class.
        /// </summary>
        public WebViewRegisterViewModel(string mail,string name, string surname, string serialNumber,string country)
            : base(BravedorResources.GetString("RegisterMachine"), "menu", "menu", null, true)
        {
            this.Database = AppContext.Instance.Database;
            this.Email = mail;
            this.Name = name;
            this.Surname = surname;
            this.SerialNumber = serialNumber;
            this.CountryCode = country;
            // Each placeholder word in the URLRegisterPage resource text is replaced by the
            // matching field value. A null value removes its placeholder rather than throwing.
            URL_REGISTER_PAGE = BravedorResources.GetString("URLRegisterPage").Replace("Name", System.Uri.EscapeDataString(Name ?? string.Empty)).Replace("Surname", System.Uri.EscapeDataString(Surname ?? string.Empty)).Replace("Username", System.Uri.EscapeDataString(Email ?? string.Empty)).Replace("Country", System.Uri.EscapeDataString(CountryCode ?? string.Empty));
            URL_CLOSE_WEB_PAGE = BravedorResources.GetString("URLRegisterPageClose");

            // Closing the web view saves the registration record and then opens the walkthrough.
            this.CloseWebView = CreateCommand(() =>
           {
               SaveInfoUser();
           });
        }

        /// <summary>
        /// Saves the info user for registration.
        /// </summary>
        /// <returns>The info user.</returns>
        public async Task SaveInfoUser()
        {
            // Only one registration row is kept, always stored under user id 0.
            this.registrationUser = await Registration.GetAsync(this.Database, 0);
            // No row yet means this is the first registration, so a new row is inserted. Otherwise
            // the row under the same key 0 is overwritten.
            if (this.registrationUser == null)
            {
                this.Database.InsertAsync(new Registration
                {
                    UserID = 0,
                    FirstName = this.Name,
                    LastName = this.Surname,
                    Email = this.Email,
                    MachineID = this.SerialNumber,
                    IsAlreadyRegistered = true
                });
            }
            else
            {
                await this.Database.UpdateAsync(new Registration
                {
                    UserID = 0,
                    FirstName = this.Name,
                    LastName = this.Surname,
                    Email = this.Email,
                    MachineID = this.SerialNumber,
                    IsAlreadyRegistered = true
                });
            }

            // Passing false makes Skip on the walkthrough go on to AutoConnectMachine instead of
            // navigating back.
            await AppContext.Instance.NavigationManager.NavigateTo<WalkthroughViewModel>("Walkthrough", new WalkthroughViewModel(false));
        }
    }

    /// <summary>
    /// Registration.cs.
    /// </summary>
    [Table("Registration")]
    [ExcludeFromCodeCoverage]
    public class Registration : DataObject<Registration>
    {
        /// <summary>
        /// The user identifier.
        /// </summary>
        private int _UserID;

        /// <summary>
        /// The first name.
        /// </summary>
        private string _FirstName;

        /// <summary>
        /// The last name.
        /// </summary>
        private string _LastName;

        /// <summary>
        /// The email.
        /// </summary>
        private string _Email;

        /// <summary>
        /// The machine identifier.
        /// </summary>
        private string _MachineID;

        /// <summary>
        /// true if user is registered.
        /// </summary>
        private bool _isAlreadyRegistered;

        /// <summary>
        /// Gets or sets the user identifier.
        /// </summary>
        /// <value>The user identifier.</value>
        [PrimaryKey]
        public int UserID
        {
            get
            {
                // The primary key. This view model only ever writes 0 here, so the table holds a
                // single registration.
                return this._UserID;
            }
            set
            {
                // ChangeProperty is used on every stored field so that bound views are notified of
                // changes.
                this.ChangeProperty(ref _UserID, value);
            }
        }

        /// <summary>
        /// Gets or sets the first name.
        /// </summary>
        /// <value>The first name.</value>
        public string FirstName
        {
            get
            {
                return this._FirstName;
            }
            set
            {
                this.ChangeProperty(ref _FirstName, value);
            }
        }

        /// <summary>
        /// Gets or sets the last name.
        /// </summary>
        /// <value>The last name.</value>
        public string LastName
        {
            get
            {
                return this._LastName;
            }
            set
            {
                this.ChangeProperty(ref _LastName, value);
            }
        }

        /// <summary>
        /// Gets or sets the email.
        /// </summary>
        /// <value>The email.</value>
        public string Email
        {
            get
            {
                return this._Email;
            }
            set
            {
                this.ChangeProperty(ref _Email, value);
            }
        }

        /// <summary>
        /// Gets or sets the machine identifier.
        /// </summary>
        /// <value>The machine identifier.</value>
        public string MachineID
        {
            get
            {
                return this._MachineID;
            }
            set
            {
                this.ChangeProperty(ref _MachineID, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this
        /// <see cref="GALVEFEN.Bravedor.CoffeeMachine.Core.Registration"/> is already reistered.
        /// </summary>
        /// <value><c>true</c> if is already registered; otherwise, <c>false</c>.</value>
        public bool IsAlreadyRegistered
        {
            get
            {
                // Set to true on both insert and update, so any saved row counts as registered.
                return _isAlreadyRegistered;
            }

            set
            {
                this.ChangeProperty(ref _isAlreadyRegistered, value);
            }
        }

        /// <summary>
        /// Gets or sets the machine.
        /// </summary>
        /// <value>The machine.</value>
        [Ignore]
        public Machine Machine
        {
            // Marked Ignore, so this value is not stored in the table and is not filled in by
            // GetAsync.
            get;
            set;
        }

        /// <summary>
        /// Gets the asynchronous.
        /// </summary>
        /// <returns>The asynchronous.</returns>
        /// <param name="database">Database.</param>
        /// <param name="userID">User identifier.</param>
        public static Task<Registration> GetAsync(IDatabase database, int userID)
        {
            // The key is boxed to object to match the generic DataObject lookup. Returns null when
            // no row has that id.
            return DataObject<Registration>.GetAsync(database, (object)userID);
        }
    }
}
