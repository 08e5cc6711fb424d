namespace LorbeTra.Mobile.Resources.Language {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class AppResources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AppResources() {
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LorbeTra.Mobile.Resources.Language.AppResources", typeof(AppResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        internal static string AcceptanceRate {
            get {
                return ResourceManager.GetString("AcceptanceRate", resourceCulture);
            }
        }
        internal static string AcceptBooking {
            get {
                return ResourceManager.GetString("AcceptBooking", resourceCulture);
            }
        }
        internal static string AcceptDailyBooking {
            get {
                return ResourceManager.GetString("AcceptDailyBooking", resourceCulture);
            }
        }
        internal static string AcceptedBooking {
            get {
                return ResourceManager.GetString("AcceptedBooking", resourceCulture);
            }
        }
        internal static string AcceptHourlyBooking {
            get {
                return ResourceManager.GetString("AcceptHourlyBooking", resourceCulture);
            }
        }
        internal static string AcceptRushHourBooking {
            get {
                return ResourceManager.GetString("AcceptRushHourBooking", resourceCulture);
            }
        }
        internal static string AccessLocationPermission {
            get {
                return ResourceManager.GetString("AccessLocationPermission", resourceCulture);
            }
        }
        internal static string AccountNotVerifiedPleaseVerify {
            get {
                return ResourceManager.GetString("AccountNotVerifiedPleaseVerify", resourceCulture);
            }
        }
        internal static string AccountNumber {
            get {
                return ResourceManager.GetString("AccountNumber", resourceCulture);
            }
        }
        internal static string AccountUnderReview {
            get {
                return ResourceManager.GetString("AccountUnderReview", resourceCulture);
            }
        }
        internal static string ActiveWholeDay {
            get {
                return ResourceManager.GetString("ActiveWholeDay", resourceCulture);
            }
        }
        internal static string ActualAddressNeededFor {
            get {
                return ResourceManager.GetString("ActualAddressNeededFor", resourceCulture);
            }
        }
        internal static string AddABankAccount {
            get {
                return ResourceManager.GetString("AddABankAccount", resourceCulture);
            }
        }
        internal static string AddAvailability {
            get {
                return ResourceManager.GetString("AddAvailability", resourceCulture);
            }
        }
        internal static string AddAvailableDay {
            get {
                return ResourceManager.GetString("AddAvailableDay", resourceCulture);
            }
        }
        internal static string AddAvailableDays {
            get {
                return ResourceManager.GetString("AddAvailableDays", resourceCulture);
            }
        }
        internal static string AddBankAcc {
            get {
                return ResourceManager.GetString("AddBankAcc", resourceCulture);
            }
        }
        internal static string AddBlockDate {
            get {
                return ResourceManager.GetString("AddBlockDate", resourceCulture);
            }
        }
        internal static string AddCar {
            get {
                return ResourceManager.GetString("AddCar", resourceCulture);
            }
        }
        internal static string AddCard {
            get {
                return ResourceManager.GetString("AddCard", resourceCulture);
            }
        }
        internal static string AddCreditDebitCard {
            get {
                return ResourceManager.GetString("AddCreditDebitCard", resourceCulture);
            }
        }
        internal static string AddNewAddress {
            get {
                return ResourceManager.GetString("AddNewAddress", resourceCulture);
            }
        }
        internal static string AddNewCard {
            get {
                return ResourceManager.GetString("AddNewCard", resourceCulture);
            }
        }
        internal static string AddPaymentMethod {
            get {
                return ResourceManager.GetString("AddPaymentMethod", resourceCulture);
            }
        }
        internal static string AddRemarks {
            get {
                return ResourceManager.GetString("AddRemarks", resourceCulture);
            }
        }
        internal static string Address {
            get {
                return ResourceManager.GetString("Address", resourceCulture);
            }
        }
        internal static string Address1 {
            get {
                return ResourceManager.GetString("Address1", resourceCulture);
            }
        }
        internal static string Address2 {
            get {
                return ResourceManager.GetString("Address2", resourceCulture);
            }
        }
        internal static string AddressSelection {
            get {
                return ResourceManager.GetString("AddressSelection", resourceCulture);
            }
        }
        internal static string AddYourBankAccount {
            get {
                return ResourceManager.GetString("AddYourBankAccount", resourceCulture);
            }
        }
        internal static string Age {
            get {
                return ResourceManager.GetString("Age", resourceCulture);
            }
        }
        internal static string AgreePrivacy {
            get {
                return ResourceManager.GetString("AgreePrivacy", resourceCulture);
            }
        }
        internal static string AgreeTnc {
            get {
                return ResourceManager.GetString("AgreeTnc", resourceCulture);
            }
        }
        internal static string AgreeToTOS {
            get {
                return ResourceManager.GetString("AgreeToTOS", resourceCulture);
            }
        }
        internal static string AgreeToTOSForPayment {
            get {
                return ResourceManager.GetString("AgreeToTOSForPayment", resourceCulture);
            }
        }
        internal static string Airports {
            get {
                return ResourceManager.GetString("Airports", resourceCulture);
            }
        }
        internal static string Alert {
            get {
                return ResourceManager.GetString("Alert", resourceCulture);
            }
        }
        internal static string AllowGuestScan {
            get {
                return ResourceManager.GetString("AllowGuestScan", resourceCulture);
            }
        }
        internal static string AllowLocation {
            get {
                return ResourceManager.GetString("AllowLocation", resourceCulture);
            }
        }
        internal static string AllowRequestDelivery {
            get {
                return ResourceManager.GetString("AllowRequestDelivery", resourceCulture);
            }
        }
        internal static string AllowScan {
            get {
                return ResourceManager.GetString("AllowScan", resourceCulture);
            }
        }
        internal static string AlternativeContact {
            get {
                return ResourceManager.GetString("AlternativeContact", resourceCulture);
            }
        }
        internal static string Amount {
            get {
                return ResourceManager.GetString("Amount", resourceCulture);
            }
        }
        internal static string and {
            get {
                return ResourceManager.GetString("and", resourceCulture);
            }
        }
        internal static string Apply {
            get {
                return ResourceManager.GetString("Apply", resourceCulture);
            }
        }
        internal static string ApprovalDesc {
            get {
                return ResourceManager.GetString("ApprovalDesc", resourceCulture);
            }
        }
        internal static string AreYouSatisfiedWithTheService {
            get {
                return ResourceManager.GetString("AreYouSatisfiedWithTheService", resourceCulture);
            }
        }
        internal static string Auto {
            get {
                return ResourceManager.GetString("Auto", resourceCulture);
            }
        }
        internal static string Availability {
            get {
                return ResourceManager.GetString("Availability", resourceCulture);
            }
        }
        internal static string AvailableBalance {
            get {
                return ResourceManager.GetString("AvailableBalance", resourceCulture);
            }
        }
        internal static string AvailableCredit {
            get {
                return ResourceManager.GetString("AvailableCredit", resourceCulture);
            }
        }
        internal static string AvailableTime {
            get {
                return ResourceManager.GetString("AvailableTime", resourceCulture);
            }
        }
        internal static string AwaitingApproval {
            get {
                return ResourceManager.GetString("AwaitingApproval", resourceCulture);
            }
        }
        internal static string Back {
            get {
                return ResourceManager.GetString("Back", resourceCulture);
            }
        }
        internal static string BackDrivingLicense {
            get {
                return ResourceManager.GetString("BackDrivingLicense", resourceCulture);
            }
        }
        internal static string BackHomepage {
            get {
                return ResourceManager.GetString("BackHomepage", resourceCulture);
            }
        }
        internal static string BackIc {
            get {
                return ResourceManager.GetString("BackIc", resourceCulture);
            }
        }
        internal static string BackLeft {
            get {
                return ResourceManager.GetString("BackLeft", resourceCulture);
            }
        }
        internal static string BackRight {
            get {
                return ResourceManager.GetString("BackRight", resourceCulture);
            }
        }
        internal static string BackSeat {
            get {
                return ResourceManager.GetString("BackSeat", resourceCulture);
            }
        }
        internal static string Bank {
            get {
                return ResourceManager.GetString("Bank", resourceCulture);
            }
        }
        internal static string BankAccountHolderFullName {
            get {
                return ResourceManager.GetString("BankAccountHolderFullName", resourceCulture);
            }
        }
        internal static string BankAccountNumber {
            get {
                return ResourceManager.GetString("BankAccountNumber", resourceCulture);
            }
        }
        internal static string BankStatement {
            get {
                return ResourceManager.GetString("BankStatement", resourceCulture);
            }
        }
        internal static string BankTransfer {
            get {
                return ResourceManager.GetString("BankTransfer", resourceCulture);
            }
        }
        internal static string BankTransferDesc {
            get {
                return ResourceManager.GetString("BankTransferDesc", resourceCulture);
            }
        }
        internal static string BankTransferTo {
            get {
                return ResourceManager.GetString("BankTransferTo", resourceCulture);
            }
        }
        internal static string BecomeHost {
            get {
                return ResourceManager.GetString("BecomeHost", resourceCulture);
            }
        }
        internal static string BecomeHostDesc {
            get {
                return ResourceManager.GetString("BecomeHostDesc", resourceCulture);
            }
        }
        internal static string BlockDate {
            get {
                return ResourceManager.GetString("BlockDate", resourceCulture);
            }
        }
        internal static string BodyType {
            get {
                return ResourceManager.GetString("BodyType", resourceCulture);
            }
        }
        internal static string BookedTime {
            get {
                return ResourceManager.GetString("BookedTime", resourceCulture);
            }
        }
        internal static string Booking_request_will_be_approved_automatically {
            get {
                return ResourceManager.GetString("Booking request will be approved automatically", resourceCulture);
            }
        }
        internal static string BookingConfirmed {
            get {
                return ResourceManager.GetString("BookingConfirmed", resourceCulture);
            }
        }
        internal static string BookingDetails {
            get {
                return ResourceManager.GetString("BookingDetails", resourceCulture);
            }
        }
        internal static string BookingID {
            get {
                return ResourceManager.GetString("BookingID", resourceCulture);
            }
        }
        internal static string BookingNote {
            get {
                return ResourceManager.GetString("BookingNote", resourceCulture);
            }
        }
        internal static string BookingOptions {
            get {
                return ResourceManager.GetString("BookingOptions", resourceCulture);
            }
        }
        internal static string BookingPeriod {
            get {
                return ResourceManager.GetString("BookingPeriod", resourceCulture);
            }
        }
        internal static string BookingReminder {
            get {
                return ResourceManager.GetString("BookingReminder", resourceCulture);
            }
        }
        internal static string BookingSessionEnded {
            get {
                return ResourceManager.GetString("BookingSessionEnded", resourceCulture);
            }
        }
        internal static string BookingTime {
            get {
                return ResourceManager.GetString("BookingTime", resourceCulture);
            }
        }
        internal static string BookIt {
            get {
                return ResourceManager.GetString("BookIt", resourceCulture);
            }
        }
        internal static string Boot {
            get {
                return ResourceManager.GetString("Boot", resourceCulture);
            }
        }
        internal static string Brands {
            get {
                return ResourceManager.GetString("Brands", resourceCulture);
            }
        }
        internal static string ByDate {
            get {
                return ResourceManager.GetString("ByDate", resourceCulture);
            }
        }
        internal static string ByDateRange {
            get {
                return ResourceManager.GetString("ByDateRange", resourceCulture);
            }
        }
        internal static string ByDaysOfWeek {
            get {
                return ResourceManager.GetString("ByDaysOfWeek", resourceCulture);
            }
        }
        internal static string ByScanningThis {
            get {
                return ResourceManager.GetString("ByScanningThis", resourceCulture);
            }
        }
        internal static string ByWeekdays {
            get {
                return ResourceManager.GetString("ByWeekdays", resourceCulture);
            }
        }
        internal static string CallUs {
            get {
                return ResourceManager.GetString("CallUs", resourceCulture);
            }
        }
        internal static string Camera {
            get {
                return ResourceManager.GetString("Camera", resourceCulture);
            }
        }
        internal static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        internal static string CancelBooking {
            get {
                return ResourceManager.GetString("CancelBooking", resourceCulture);
            }
        }
        internal static string CarAllowedLongBooking {
            get {
                return ResourceManager.GetString("CarAllowedLongBooking", resourceCulture);
            }
        }
        internal static string CarBasics {
            get {
                return ResourceManager.GetString("CarBasics", resourceCulture);
            }
        }
        internal static string CarBeenDelivered {
            get {
                return ResourceManager.GetString("CarBeenDelivered", resourceCulture);
            }
        }
        internal static string CarBeingDelivered {
            get {
                return ResourceManager.GetString("CarBeingDelivered", resourceCulture);
            }
        }
        internal static string CarBodyType {
            get {
                return ResourceManager.GetString("CarBodyType", resourceCulture);
            }
        }
        internal static string CarBookingHour {
            get {
                return ResourceManager.GetString("CarBookingHour", resourceCulture);
            }
        }
        internal static string CarBookingHourValidation {
            get {
                return ResourceManager.GetString("CarBookingHourValidation", resourceCulture);
            }
        }
        internal static string CarBrand {
            get {
                return ResourceManager.GetString("CarBrand", resourceCulture);
            }
        }
        internal static string CarCollected {
            get {
                return ResourceManager.GetString("CarCollected", resourceCulture);
            }
        }
        internal static string CarCollectMethod {
            get {
                return ResourceManager.GetString("CarCollectMethod", resourceCulture);
            }
        }
        internal static string CarDamages {
            get {
                return ResourceManager.GetString("CarDamages", resourceCulture);
            }
        }
        internal static string CarDamagesDesc {
            get {
                return ResourceManager.GetString("CarDamagesDesc", resourceCulture);
            }
        }
        internal static string CarDelivery {
            get {
                return ResourceManager.GetString("CarDelivery", resourceCulture);
            }
        }
        internal static string CarDeliveryMethod {
            get {
                return ResourceManager.GetString("CarDeliveryMethod", resourceCulture);
            }
        }
        internal static string CarDetails {
            get {
                return ResourceManager.GetString("CarDetails", resourceCulture);
            }
        }
        internal static string CardNumber {
            get {
                return ResourceManager.GetString("CardNumber", resourceCulture);
            }
        }
        internal static string CarDocumentsDesc {
            get {
                return ResourceManager.GetString("CarDocumentsDesc", resourceCulture);
            }
        }
        internal static string CarFeatures {
            get {
                return ResourceManager.GetString("CarFeatures", resourceCulture);
            }
        }
        internal static string CarGrant {
            get {
                return ResourceManager.GetString("CarGrant", resourceCulture);
            }
        }
        internal static string CarInformation {
            get {
                return ResourceManager.GetString("CarInformation", resourceCulture);
            }
        }
        internal static string CarInformationDesc {
            get {
                return ResourceManager.GetString("CarInformationDesc", resourceCulture);
            }
        }
        internal static string CarInsurance {
            get {
                return ResourceManager.GetString("CarInsurance", resourceCulture);
            }
        }
        internal static string CarInsuranceCoverNote {
            get {
                return ResourceManager.GetString("CarInsuranceCoverNote", resourceCulture);
            }
        }
        internal static string CarInsuranceDateExpired {
            get {
                return ResourceManager.GetString("CarInsuranceDateExpired", resourceCulture);
            }
        }
        internal static string CarIsBeingDelivered {
            get {
                return ResourceManager.GetString("CarIsBeingDelivered", resourceCulture);
            }
        }
        internal static string CarLocations {
            get {
                return ResourceManager.GetString("CarLocations", resourceCulture);
            }
        }
        internal static string CarLocationsDesc {
            get {
                return ResourceManager.GetString("CarLocationsDesc", resourceCulture);
            }
        }
        internal static string CarMileage {
            get {
                return ResourceManager.GetString("CarMileage", resourceCulture);
            }
        }
        internal static string CarModel {
            get {
                return ResourceManager.GetString("CarModel", resourceCulture);
            }
        }
        internal static string CarMotorbikeType {
            get {
                return ResourceManager.GetString("CarMotorbikeType", resourceCulture);
            }
        }
        internal static string CarPhotosDesc {
            get {
                return ResourceManager.GetString("CarPhotosDesc", resourceCulture);
            }
        }
        internal static string CarPickup {
            get {
                return ResourceManager.GetString("CarPickup", resourceCulture);
            }
        }
        internal static string CarPickupReturnLocation {
            get {
                return ResourceManager.GetString("CarPickupReturnLocation", resourceCulture);
            }
        }
        internal static string CarPlateNo {
            get {
                return ResourceManager.GetString("CarPlateNo", resourceCulture);
            }
        }
        internal static string CarRentalPriceUpdated {
            get {
                return ResourceManager.GetString("CarRentalPriceUpdated", resourceCulture);
            }
        }
        internal static string CarReturnMethod {
            get {
                return ResourceManager.GetString("CarReturnMethod", resourceCulture);
            }
        }
        internal static string CarRoadTax {
            get {
                return ResourceManager.GetString("CarRoadTax", resourceCulture);
            }
        }
        internal static string Cars {
            get {
                return ResourceManager.GetString("Cars", resourceCulture);
            }
        }
        internal static string CarsAddedWithin {
            get {
                return ResourceManager.GetString("CarsAddedWithin", resourceCulture);
            }
        }
        internal static string CarsAddedWithinFifteen {
            get {
                return ResourceManager.GetString("CarsAddedWithinFifteen", resourceCulture);
            }
        }
        internal static string CarType {
            get {
                return ResourceManager.GetString("CarType", resourceCulture);
            }
        }
        internal static string CashingOut {
            get {
                return ResourceManager.GetString("CashingOut", resourceCulture);
            }
        }
        internal static string CashOut {
            get {
                return ResourceManager.GetString("CashOut", resourceCulture);
            }
        }
        internal static string Categories {
            get {
                return ResourceManager.GetString("Categories", resourceCulture);
            }
        }
        internal static string CDW {
            get {
                return ResourceManager.GetString("CDW", resourceCulture);
            }
        }
        internal static string ChangeBankAccount {
            get {
                return ResourceManager.GetString("ChangeBankAccount", resourceCulture);
            }
        }
        internal static string CheckSelfDeliverDesc {
            get {
                return ResourceManager.GetString("CheckSelfDeliverDesc", resourceCulture);
            }
        }
        internal static string CheckYourInternet {
            get {
                return ResourceManager.GetString("CheckYourInternet", resourceCulture);
            }
        }
        internal static string ChooseAcard {
            get {
                return ResourceManager.GetString("ChooseAcard", resourceCulture);
            }
        }
        internal static string ChooseAEWallet {
            get {
                return ResourceManager.GetString("ChooseAEWallet", resourceCulture);
            }
        }
        internal static string ChooseEWallet {
            get {
                return ResourceManager.GetString("ChooseEWallet", resourceCulture);
            }
        }
        internal static string ChooseOne {
            get {
                return ResourceManager.GetString("ChooseOne", resourceCulture);
            }
        }
        internal static string ChoseABank {
            get {
                return ResourceManager.GetString("ChoseABank", resourceCulture);
            }
        }
        internal static string City {
            get {
                return ResourceManager.GetString("City", resourceCulture);
            }
        }
        internal static string ClaimFuel {
            get {
                return ResourceManager.GetString("ClaimFuel", resourceCulture);
            }
        }
        internal static string Clear {
            get {
                return ResourceManager.GetString("Clear", resourceCulture);
            }
        }
        internal static string ClearOutstandingPayment {
            get {
                return ResourceManager.GetString("ClearOutstandingPayment", resourceCulture);
            }
        }
        internal static string Code {
            get {
                return ResourceManager.GetString("Code", resourceCulture);
            }
        }
        internal static string CollectCar {
            get {
                return ResourceManager.GetString("CollectCar", resourceCulture);
            }
        }
        internal static string CollectCarAtDestination {
            get {
                return ResourceManager.GetString("CollectCarAtDestination", resourceCulture);
            }
        }
        internal static string CollectCarDesc {
            get {
                return ResourceManager.GetString("CollectCarDesc", resourceCulture);
            }
        }
        internal static string CollectCarLocationBelow {
            get {
                return ResourceManager.GetString("CollectCarLocationBelow", resourceCulture);
            }
        }
        internal static string CollectionAddress {
            get {
                return ResourceManager.GetString("CollectionAddress", resourceCulture);
            }
        }
        internal static string CollectMethodRequired {
            get {
                return ResourceManager.GetString("CollectMethodRequired", resourceCulture);
            }
        }
        internal static string CollisionDamageWaiver {
            get {
                return ResourceManager.GetString("CollisionDamageWaiver", resourceCulture);
            }
        }
        internal static string ComplaintIsSubmitted {
            get {
                return ResourceManager.GetString("ComplaintIsSubmitted", resourceCulture);
            }
        }
        internal static string CompleteCarDetailsAddCar {
            get {
                return ResourceManager.GetString("CompleteCarDetailsAddCar", resourceCulture);
            }
        }
        internal static string Completed {
            get {
                return ResourceManager.GetString("Completed", resourceCulture);
            }
        }
        internal static string CompleteDelivery {
            get {
                return ResourceManager.GetString("CompleteDelivery", resourceCulture);
            }
        }
        internal static string CompleteOrder {
            get {
                return ResourceManager.GetString("CompleteOrder", resourceCulture);
            }
        }
        internal static string Confirm {
            get {
                return ResourceManager.GetString("Confirm", resourceCulture);
            }
        }
        internal static string ConfirmAcceptBooking {
            get {
                return ResourceManager.GetString("ConfirmAcceptBooking", resourceCulture);
            }
        }
        internal static string ConfirmAddBankAccount {
            get {
                return ResourceManager.GetString("ConfirmAddBankAccount", resourceCulture);
            }
        }
        internal static string Confirmation {
            get {
                return ResourceManager.GetString("Confirmation", resourceCulture);
            }
        }
        internal static string ConfirmationAccept {
            get {
                return ResourceManager.GetString("ConfirmationAccept", resourceCulture);
            }
        }
        internal static string ConfirmationOfDeparture {
            get {
                return ResourceManager.GetString("ConfirmationOfDeparture", resourceCulture);
            }
        }
        internal static string ConfirmBookingDesc {
            get {
                return ResourceManager.GetString("ConfirmBookingDesc", resourceCulture);
            }
        }
        internal static string ConfirmBookingDetails {
            get {
                return ResourceManager.GetString("ConfirmBookingDetails", resourceCulture);
            }
        }
        internal static string ConfirmDeleteAccount {
            get {
                return ResourceManager.GetString("ConfirmDeleteAccount", resourceCulture);
            }
        }
        internal static string ConfirmDeleteBlockDate {
            get {
                return ResourceManager.GetString("ConfirmDeleteBlockDate", resourceCulture);
            }
        }
        internal static string ConfirmDetails {
            get {
                return ResourceManager.GetString("ConfirmDetails", resourceCulture);
            }
        }
        internal static string ConfirmDropOff {
            get {
                return ResourceManager.GetString("ConfirmDropOff", resourceCulture);
            }
        }
        internal static string ConfirmExtend {
            get {
                return ResourceManager.GetString("ConfirmExtend", resourceCulture);
            }
        }
        internal static string ConfirmPassword {
            get {
                return ResourceManager.GetString("ConfirmPassword", resourceCulture);
            }
        }
        internal static string ConfirmRejectBooking {
            get {
                return ResourceManager.GetString("ConfirmRejectBooking", resourceCulture);
            }
        }
        internal static string ConfirmRetrieveCar {
            get {
                return ResourceManager.GetString("ConfirmRetrieveCar", resourceCulture);
            }
        }
        internal static string ConfirmSubmission {
            get {
                return ResourceManager.GetString("ConfirmSubmission", resourceCulture);
            }
        }
        internal static string ConfirmTimeExtension {
            get {
                return ResourceManager.GetString("ConfirmTimeExtension", resourceCulture);
            }
        }
        internal static string ConnectionTimeOut {
            get {
                return ResourceManager.GetString("ConnectionTimeOut", resourceCulture);
            }
        }
        internal static string ContactNumber {
            get {
                return ResourceManager.GetString("ContactNumber", resourceCulture);
            }
        }
        internal static string ContactUs {
            get {
                return ResourceManager.GetString("ContactUs", resourceCulture);
            }
        }
        internal static string Continue {
            get {
                return ResourceManager.GetString("Continue", resourceCulture);
            }
        }
        internal static string ContinueWithoutLogin {
            get {
                return ResourceManager.GetString("ContinueWithoutLogin", resourceCulture);
            }
        }
        internal static string Country {
            get {
                return ResourceManager.GetString("Country", resourceCulture);
            }
        }
        internal static string CoverPhoto {
            get {
                return ResourceManager.GetString("CoverPhoto", resourceCulture);
            }
        }
        internal static string Credit {
            get {
                return ResourceManager.GetString("Credit", resourceCulture);
            }
        }
        internal static string CreditDebitCard {
            get {
                return ResourceManager.GetString("CreditDebitCard", resourceCulture);
            }
        }
        internal static string CreditForDeposit {
            get {
                return ResourceManager.GetString("CreditForDeposit", resourceCulture);
            }
        }
        internal static string Credits {
            get {
                return ResourceManager.GetString("Credits", resourceCulture);
            }
        }
        internal static string DailyBookingAlertHeader {
            get {
                return ResourceManager.GetString("DailyBookingAlertHeader", resourceCulture);
            }
        }
        internal static string DailyBookingFail {
            get {
                return ResourceManager.GetString("DailyBookingFail", resourceCulture);
            }
        }
        internal static string DailyBookingOnly {
            get {
                return ResourceManager.GetString("DailyBookingOnly", resourceCulture);
            }
        }
        internal static string DamageCollision {
            get {
                return ResourceManager.GetString("DamageCollision", resourceCulture);
            }
        }
        internal static string Dashboard {
            get {
                return ResourceManager.GetString("Dashboard", resourceCulture);
            }
        }
        internal static string DasherETA {
            get {
                return ResourceManager.GetString("DasherETA", resourceCulture);
            }
        }
        internal static string DasherFound {
            get {
                return ResourceManager.GetString("DasherFound", resourceCulture);
            }
        }
        internal static string DateAndTime {
            get {
                return ResourceManager.GetString("DateAndTime", resourceCulture);
            }
        }
        internal static string DateAndTimeReport {
            get {
                return ResourceManager.GetString("DateAndTimeReport", resourceCulture);
            }
        }
        internal static string DateOfBirth {
            get {
                return ResourceManager.GetString("DateOfBirth", resourceCulture);
            }
        }
        internal static string DefaultAddress {
            get {
                return ResourceManager.GetString("DefaultAddress", resourceCulture);
            }
        }
        internal static string DeleteAccount {
            get {
                return ResourceManager.GetString("DeleteAccount", resourceCulture);
            }
        }
        internal static string DeleteAccountSuccessfully {
            get {
                return ResourceManager.GetString("DeleteAccountSuccessfully", resourceCulture);
            }
        }
        internal static string DeleteQuestion {
            get {
                return ResourceManager.GetString("DeleteQuestion", resourceCulture);
            }
        }
        internal static string DeliverCarGuest {
            get {
                return ResourceManager.GetString("DeliverCarGuest", resourceCulture);
            }
        }
        internal static string DeliverCarToLocationBelow {
            get {
                return ResourceManager.GetString("DeliverCarToLocationBelow", resourceCulture);
            }
        }
        internal static string DeliveringGuest {
            get {
                return ResourceManager.GetString("DeliveringGuest", resourceCulture);
            }
        }
        internal static string DeliveryAddress {
            get {
                return ResourceManager.GetString("DeliveryAddress", resourceCulture);
            }
        }
        internal static string DeliveryFee {
            get {
                return ResourceManager.GetString("DeliveryFee", resourceCulture);
            }
        }
        internal static string DeliveryIncomeCharges {
            get {
                return ResourceManager.GetString("DeliveryIncomeCharges", resourceCulture);
            }
        }
        internal static string DeliveryInstruction {
            get {
                return ResourceManager.GetString("DeliveryInstruction", resourceCulture);
            }
        }
        internal static string DeliveryMethodRequired {
            get {
                return ResourceManager.GetString("DeliveryMethodRequired", resourceCulture);
            }
        }
        internal static string DepartConfirmation {
            get {
                return ResourceManager.GetString("DepartConfirmation", resourceCulture);
            }
        }
        internal static string Deposit {
            get {
                return ResourceManager.GetString("Deposit", resourceCulture);
            }
        }
        internal static string Description {
            get {
                return ResourceManager.GetString("Description", resourceCulture);
            }
        }
        internal static string Details {
            get {
                return ResourceManager.GetString("Details", resourceCulture);
            }
        }
        internal static string Discounts {
            get {
                return ResourceManager.GetString("Discounts", resourceCulture);
            }
        }
        internal static string Distance {
            get {
                return ResourceManager.GetString("Distance", resourceCulture);
            }
        }
        internal static string DOB {
            get {
                return ResourceManager.GetString("DOB", resourceCulture);
            }
        }
        internal static string DownloadAppNow {
            get {
                return ResourceManager.GetString("DownloadAppNow", resourceCulture);
            }
        }
        internal static string DownloadMessage {
            get {
                return ResourceManager.GetString("DownloadMessage", resourceCulture);
            }
        }
        internal static string DriverSeat {
            get {
                return ResourceManager.GetString("DriverSeat", resourceCulture);
            }
        }
        internal static string Drivetrain {
            get {
                return ResourceManager.GetString("Drivetrain", resourceCulture);
            }
        }
        internal static string DropedOffCar {
            get {
                return ResourceManager.GetString("DropedOffCar", resourceCulture);
            }
        }
        internal static string DropoffCar {
            get {
                return ResourceManager.GetString("DropoffCar", resourceCulture);
            }
        }
        internal static string DropOffTime {
            get {
                return ResourceManager.GetString("DropOffTime", resourceCulture);
            }
        }
        internal static string DroppedOffCar {
            get {
                return ResourceManager.GetString("DroppedOffCar", resourceCulture);
            }
        }
        internal static string DueCharges {
            get {
                return ResourceManager.GetString("DueCharges", resourceCulture);
            }
        }
        internal static string EarningDetails {
            get {
                return ResourceManager.GetString("EarningDetails", resourceCulture);
            }
        }
        internal static string Earnings {
            get {
                return ResourceManager.GetString("Earnings", resourceCulture);
            }
        }
        internal static string Edit {
            get {
                return ResourceManager.GetString("Edit", resourceCulture);
            }
        }
        internal static string EditAddress {
            get {
                return ResourceManager.GetString("EditAddress", resourceCulture);
            }
        }
        internal static string EditListing {
            get {
                return ResourceManager.GetString("EditListing", resourceCulture);
            }
        }
        internal static string EditProfile {
            get {
                return ResourceManager.GetString("EditProfile", resourceCulture);
            }
        }
        internal static string EHailing {
            get {
                return ResourceManager.GetString("EHailing", resourceCulture);
            }
        }
        internal static string Email {
            get {
                return ResourceManager.GetString("Email", resourceCulture);
            }
        }
        internal static string EmailUs {
            get {
                return ResourceManager.GetString("EmailUs", resourceCulture);
            }
        }
        internal static string Emergency {
            get {
                return ResourceManager.GetString("Emergency", resourceCulture);
            }
        }
        internal static string EmptyCarDesc {
            get {
                return ResourceManager.GetString("EmptyCarDesc", resourceCulture);
            }
        }
        internal static string EmptyClaimedVouchers {
            get {
                return ResourceManager.GetString("EmptyClaimedVouchers", resourceCulture);
            }
        }
        internal static string EmptyData {
            get {
                return ResourceManager.GetString("EmptyData", resourceCulture);
            }
        }
        internal static string EmptyExtendPeriod {
            get {
                return ResourceManager.GetString("EmptyExtendPeriod", resourceCulture);
            }
        }
        internal static string EmptyNotificationDesc {
            get {
                return ResourceManager.GetString("EmptyNotificationDesc", resourceCulture);
            }
        }
        internal static string EmptyOwnerCarsDesc {
            get {
                return ResourceManager.GetString("EmptyOwnerCarsDesc", resourceCulture);
            }
        }
        internal static string EmptyOwnerCarsTitle {
            get {
                return ResourceManager.GetString("EmptyOwnerCarsTitle", resourceCulture);
            }
        }
        internal static string EmptyRedeemableVouchers {
            get {
                return ResourceManager.GetString("EmptyRedeemableVouchers", resourceCulture);
            }
        }
        internal static string EnableCameraPermission {
            get {
                return ResourceManager.GetString("EnableCameraPermission", resourceCulture);
            }
        }
        internal static string EnableInstantBooking {
            get {
                return ResourceManager.GetString("EnableInstantBooking", resourceCulture);
            }
        }
        internal static string EnableLocationPermission {
            get {
                return ResourceManager.GetString("EnableLocationPermission", resourceCulture);
            }
        }
        internal static string EnablePhotoAccess {
            get {
                return ResourceManager.GetString("EnablePhotoAccess", resourceCulture);
            }
        }
        internal static string EnableSelfDelivery {
            get {
                return ResourceManager.GetString("EnableSelfDelivery", resourceCulture);
            }
        }
        internal static string EnableStoragePermission {
            get {
                return ResourceManager.GetString("EnableStoragePermission", resourceCulture);
            }
        }
        internal static string EndDate {
            get {
                return ResourceManager.GetString("EndDate", resourceCulture);
            }
        }
        internal static string EndOfReview {
            get {
                return ResourceManager.GetString("EndOfReview", resourceCulture);
            }
        }
        internal static string EndSession {
            get {
                return ResourceManager.GetString("EndSession", resourceCulture);
            }
        }
        internal static string EndSessionDesc {
            get {
                return ResourceManager.GetString("EndSessionDesc", resourceCulture);
            }
        }
        internal static string EndTime {
            get {
                return ResourceManager.GetString("EndTime", resourceCulture);
            }
        }
        internal static string EngineOn {
            get {
                return ResourceManager.GetString("EngineOn", resourceCulture);
            }
        }
        internal static string EnsureCarDamagesPhoto {
            get {
                return ResourceManager.GetString("EnsureCarDamagesPhoto", resourceCulture);
            }
        }
        internal static string EnsureUploadedAllPhoto {
            get {
                return ResourceManager.GetString("EnsureUploadedAllPhoto", resourceCulture);
            }
        }
        internal static string EnsureUploadedNecassaryPhoto {
            get {
                return ResourceManager.GetString("EnsureUploadedNecassaryPhoto", resourceCulture);
            }
        }
        internal static string EnterAmount {
            get {
                return ResourceManager.GetString("EnterAmount", resourceCulture);
            }
        }
        internal static string EnterCarMileage {
            get {
                return ResourceManager.GetString("EnterCarMileage", resourceCulture);
            }
        }
        internal static string EnterCarModel {
            get {
                return ResourceManager.GetString("EnterCarModel", resourceCulture);
            }
        }
        internal static string EnterCarPlateNo {
            get {
                return ResourceManager.GetString("EnterCarPlateNo", resourceCulture);
            }
        }
        internal static string EnterCarType {
            get {
                return ResourceManager.GetString("EnterCarType", resourceCulture);
            }
        }
        internal static string EnterCashOutAmount {
            get {
                return ResourceManager.GetString("EnterCashOutAmount", resourceCulture);
            }
        }
        internal static string EnterCodeHere {
            get {
                return ResourceManager.GetString("EnterCodeHere", resourceCulture);
            }
        }
        internal static string EnterDescCustomerServiceGetBack {
            get {
                return ResourceManager.GetString("EnterDescCustomerServiceGetBack", resourceCulture);
            }
        }
        internal static string EnterEmail {
            get {
                return ResourceManager.GetString("EnterEmail", resourceCulture);
            }
        }
        internal static string EnterIC {
            get {
                return ResourceManager.GetString("EnterIC", resourceCulture);
            }
        }
        internal static string EnterLicenseNumber {
            get {
                return ResourceManager.GetString("EnterLicenseNumber", resourceCulture);
            }
        }
        internal static string EnterNewPassword {
            get {
                return ResourceManager.GetString("EnterNewPassword", resourceCulture);
            }
        }
        internal static string EnterNewPasswordDesc {
            get {
                return ResourceManager.GetString("EnterNewPasswordDesc", resourceCulture);
            }
        }
        internal static string EnterNo {
            get {
                return ResourceManager.GetString("EnterNo", resourceCulture);
            }
        }
        internal static string EnterPassword {
            get {
                return ResourceManager.GetString("EnterPassword", resourceCulture);
            }
        }
        internal static string EnterPreferredAmount {
            get {
                return ResourceManager.GetString("EnterPreferredAmount", resourceCulture);
            }
        }
        internal static string EnterSumInsuredValue {
            get {
                return ResourceManager.GetString("EnterSumInsuredValue", resourceCulture);
            }
        }
        internal static string EnterYear {
            get {
                return ResourceManager.GetString("EnterYear", resourceCulture);
            }
        }
        internal static string EnterYearWarranty {
            get {
                return ResourceManager.GetString("EnterYearWarranty", resourceCulture);
            }
        }
        internal static string EntryFees {
            get {
                return ResourceManager.GetString("EntryFees", resourceCulture);
            }
        }
        internal static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        internal static string Even {
            get {
                return ResourceManager.GetString("Even", resourceCulture);
            }
        }
        internal static string EWallet {
            get {
                return ResourceManager.GetString("EWallet", resourceCulture);
            }
        }
        internal static string ExcessTravelMileage {
            get {
                return ResourceManager.GetString("ExcessTravelMileage", resourceCulture);
            }
        }
        internal static string ExitEditMode {
            get {
                return ResourceManager.GetString("ExitEditMode", resourceCulture);
            }
        }
        internal static string ExpiredRoadTax {
            get {
                return ResourceManager.GetString("ExpiredRoadTax", resourceCulture);
            }
        }
        internal static string Expires {
            get {
                return ResourceManager.GetString("Expires", resourceCulture);
            }
        }
        internal static string ExpiryDate {
            get {
                return ResourceManager.GetString("ExpiryDate", resourceCulture);
            }
        }
        internal static string ExploreCities {
            get {
                return ResourceManager.GetString("ExploreCities", resourceCulture);
            }
        }
        internal static string ExploreNow {
            get {
                return ResourceManager.GetString("ExploreNow", resourceCulture);
            }
        }
        internal static string ExtendDesc {
            get {
                return ResourceManager.GetString("ExtendDesc", resourceCulture);
            }
        }
        internal static string ExtendedSuccessfully {
            get {
                return ResourceManager.GetString("ExtendedSuccessfully", resourceCulture);
            }
        }
        internal static string ExtendMessage {
            get {
                return ResourceManager.GetString("ExtendMessage", resourceCulture);
            }
        }
        internal static string ExtendRentalPeriod {
            get {
                return ResourceManager.GetString("ExtendRentalPeriod", resourceCulture);
            }
        }
        internal static string ExtendRentalPeriodDesc {
            get {
                return ResourceManager.GetString("ExtendRentalPeriodDesc", resourceCulture);
            }
        }
        internal static string ExtendSecDesc {
            get {
                return ResourceManager.GetString("ExtendSecDesc", resourceCulture);
            }
        }
        internal static string Exterior {
            get {
                return ResourceManager.GetString("Exterior", resourceCulture);
            }
        }
        internal static string ExternalLinks {
            get {
                return ResourceManager.GetString("ExternalLinks", resourceCulture);
            }
        }
        internal static string Fail {
            get {
                return ResourceManager.GetString("Fail", resourceCulture);
            }
        }
        internal static string FailedToLogin {
            get {
                return ResourceManager.GetString("FailedToLogin", resourceCulture);
            }
        }
        internal static string FAQ {
            get {
                return ResourceManager.GetString("FAQ", resourceCulture);
            }
        }
        internal static string FeesDetails {
            get {
                return ResourceManager.GetString("FeesDetails", resourceCulture);
            }
        }
        internal static string Field {
            get {
                return ResourceManager.GetString("Field", resourceCulture);
            }
        }
        internal static string FillInCarDetails {
            get {
                return ResourceManager.GetString("FillInCarDetails", resourceCulture);
            }
        }
        internal static string FillinRequiredField {
            get {
                return ResourceManager.GetString("FillinRequiredField", resourceCulture);
            }
        }
        internal static string FillInRoadTax {
            get {
                return ResourceManager.GetString("FillInRoadTax", resourceCulture);
            }
        }
        internal static string FilterPagePlaceHolder {
            get {
                return ResourceManager.GetString("FilterPagePlaceHolder", resourceCulture);
            }
        }
        internal static string Filters {
            get {
                return ResourceManager.GetString("Filters", resourceCulture);
            }
        }
        internal static string FindingRunner {
            get {
                return ResourceManager.GetString("FindingRunner", resourceCulture);
            }
        }
        internal static string FindingYouRunner {
            get {
                return ResourceManager.GetString("FindingYouRunner", resourceCulture);
            }
        }
        internal static string FirstName {
            get {
                return ResourceManager.GetString("FirstName", resourceCulture);
            }
        }
        internal static string ForgotPassword {
            get {
                return ResourceManager.GetString("ForgotPassword", resourceCulture);
            }
        }
        internal static string FoundRunner {
            get {
                return ResourceManager.GetString("FoundRunner", resourceCulture);
            }
        }
        internal static string Front {
            get {
                return ResourceManager.GetString("Front", resourceCulture);
            }
        }
        internal static string FrontDrivingLicense {
            get {
                return ResourceManager.GetString("FrontDrivingLicense", resourceCulture);
            }
        }
        internal static string FrontIc {
            get {
                return ResourceManager.GetString("FrontIc", resourceCulture);
            }
        }
        internal static string FrontLeft {
            get {
                return ResourceManager.GetString("FrontLeft", resourceCulture);
            }
        }
        internal static string FrontRight {
            get {
                return ResourceManager.GetString("FrontRight", resourceCulture);
            }
        }
        internal static string FrontSeat {
            get {
                return ResourceManager.GetString("FrontSeat", resourceCulture);
            }
        }
        internal static string Fuel {
            get {
                return ResourceManager.GetString("Fuel", resourceCulture);
            }
        }
        internal static string FuelClaim {
            get {
                return ResourceManager.GetString("FuelClaim", resourceCulture);
            }
        }
        internal static string FuelClaimSubmitted {
            get {
                return ResourceManager.GetString("FuelClaimSubmitted", resourceCulture);
            }
        }
        internal static string FuelLitre {
            get {
                return ResourceManager.GetString("FuelLitre", resourceCulture);
            }
        }
        internal static string FuelPackage {
            get {
                return ResourceManager.GetString("FuelPackage", resourceCulture);
            }
        }
        internal static string FuelPricePerLitre {
            get {
                return ResourceManager.GetString("FuelPricePerLitre", resourceCulture);
            }
        }
        internal static string FuelPriceToClaim {
            get {
                return ResourceManager.GetString("FuelPriceToClaim", resourceCulture);
            }
        }
        internal static string FundReflectedEvery {
            get {
                return ResourceManager.GetString("FundReflectedEvery", resourceCulture);
            }
        }
        internal static string Gender {
            get {
                return ResourceManager.GetString("Gender", resourceCulture);
            }
        }
        internal static string GetCode {
            get {
                return ResourceManager.GetString("GetCode", resourceCulture);
            }
        }
        internal static string GetStarted {
            get {
                return ResourceManager.GetString("GetStarted", resourceCulture);
            }
        }
        internal static string GetYourCarReady {
            get {
                return ResourceManager.GetString("GetYourCarReady", resourceCulture);
            }
        }
        internal static string GoBookingDetails {
            get {
                return ResourceManager.GetString("GoBookingDetails", resourceCulture);
            }
        }
        internal static string GoDropOffPoint {
            get {
                return ResourceManager.GetString("GoDropOffPoint", resourceCulture);
            }
        }
        internal static string GoPickupPoint {
            get {
                return ResourceManager.GetString("GoPickupPoint", resourceCulture);
            }
        }
        internal static string GotIt {
            get {
                return ResourceManager.GetString("GotIt", resourceCulture);
            }
        }
        internal static string GoToSettings {
            get {
                return ResourceManager.GetString("GoToSettings", resourceCulture);
            }
        }
        internal static string grab {
            get {
                return ResourceManager.GetString("grab", resourceCulture);
            }
        }
        internal static string GrandTotal {
            get {
                return ResourceManager.GetString("GrandTotal", resourceCulture);
            }
        }
        internal static string Grant {
            get {
                return ResourceManager.GetString("Grant", resourceCulture);
            }
        }
        internal static string GrossIncomeDetails {
            get {
                return ResourceManager.GetString("GrossIncomeDetails", resourceCulture);
            }
        }
        internal static string Guest {
            get {
                return ResourceManager.GetString("Guest", resourceCulture);
            }
        }
        internal static string Guest_is {
            get {
                return ResourceManager.GetString("Guest is", resourceCulture);
            }
        }
        internal static string GuestAllowScan {
            get {
                return ResourceManager.GetString("GuestAllowScan", resourceCulture);
            }
        }
        internal static string GuestArrived {
            get {
                return ResourceManager.GetString("GuestArrived", resourceCulture);
            }
        }
        internal static string GuestBook1Day {
            get {
                return ResourceManager.GetString("GuestBook1Day", resourceCulture);
            }
        }
        internal static string GuestBook30Days {
            get {
                return ResourceManager.GetString("GuestBook30Days", resourceCulture);
            }
        }
        internal static string GuestBook7Days {
            get {
                return ResourceManager.GetString("GuestBook7Days", resourceCulture);
            }
        }
        internal static string GuestDroppedOff {
            get {
                return ResourceManager.GetString("GuestDroppedOff", resourceCulture);
            }
        }
        internal static string GuestHaveArrived {
            get {
                return ResourceManager.GetString("GuestHaveArrived", resourceCulture);
            }
        }
        internal static string GuestProfile {
            get {
                return ResourceManager.GetString("GuestProfile", resourceCulture);
            }
        }
        internal static string GuestReachDestination {
            get {
                return ResourceManager.GetString("GuestReachDestination", resourceCulture);
            }
        }
        internal static string GuestRentingCar {
            get {
                return ResourceManager.GetString("GuestRentingCar", resourceCulture);
            }
        }
        internal static string GuestReturningCar {
            get {
                return ResourceManager.GetString("GuestReturningCar", resourceCulture);
            }
        }
        internal static string GuestReturnLocation {
            get {
                return ResourceManager.GetString("GuestReturnLocation", resourceCulture);
            }
        }
        internal static string GuestRunnerUploadPhoto {
            get {
                return ResourceManager.GetString("GuestRunnerUploadPhoto", resourceCulture);
            }
        }
        internal static string GuestUploadedPhoto {
            get {
                return ResourceManager.GetString("GuestUploadedPhoto", resourceCulture);
            }
        }
        internal static string HandToGuest {
            get {
                return ResourceManager.GetString("HandToGuest", resourceCulture);
            }
        }
        internal static string Help {
            get {
                return ResourceManager.GetString("Help", resourceCulture);
            }
        }
        internal static string HelpCentre {
            get {
                return ResourceManager.GetString("HelpCentre", resourceCulture);
            }
        }
        internal static string History {
            get {
                return ResourceManager.GetString("History", resourceCulture);
            }
        }
        internal static string Home {
            get {
                return ResourceManager.GetString("Home", resourceCulture);
            }
        }
        internal static string HomeSearchPlaceholder {
            get {
                return ResourceManager.GetString("HomeSearchPlaceholder", resourceCulture);
            }
        }
        internal static string Honk {
            get {
                return ResourceManager.GetString("Honk", resourceCulture);
            }
        }
        internal static string Host {
            get {
                return ResourceManager.GetString("Host", resourceCulture);
            }
        }
        internal static string HostAllowedTime {
            get {
                return ResourceManager.GetString("HostAllowedTime", resourceCulture);
            }
        }
        internal static string HostCarDescPlaceholder {
            get {
                return ResourceManager.GetString("HostCarDescPlaceholder", resourceCulture);
            }
        }
        internal static string HostPickup {
            get {
                return ResourceManager.GetString("HostPickup", resourceCulture);
            }
        }
        internal static string HowCollectCar {
            get {
                return ResourceManager.GetString("HowCollectCar", resourceCulture);
            }
        }
        internal static string HowDeliverCar {
            get {
                return ResourceManager.GetString("HowDeliverCar", resourceCulture);
            }
        }
        internal static string HowLongDoYouWantExtend {
            get {
                return ResourceManager.GetString("HowLongDoYouWantExtend", resourceCulture);
            }
        }
        internal static string IAgreeToThe {
            get {
                return ResourceManager.GetString("IAgreeToThe", resourceCulture);
            }
        }
        internal static string IArrivedDestination {
            get {
                return ResourceManager.GetString("IArrivedDestination", resourceCulture);
            }
        }
        internal static string IdentificationNumber {
            get {
                return ResourceManager.GetString("IdentificationNumber", resourceCulture);
            }
        }
        internal static string IdentityCardOrPassport {
            get {
                return ResourceManager.GetString("IdentityCardOrPassport", resourceCulture);
            }
        }
        internal static string IHaveArrived {
            get {
                return ResourceManager.GetString("IHaveArrived", resourceCulture);
            }
        }
        internal static string IHaveArrivedDestination {
            get {
                return ResourceManager.GetString("IHaveArrivedDestination", resourceCulture);
            }
        }
        internal static string IHaveDeparted {
            get {
                return ResourceManager.GetString("IHaveDeparted", resourceCulture);
            }
        }
        internal static string Income {
            get {
                return ResourceManager.GetString("Income", resourceCulture);
            }
        }
        internal static string Incompleted {
            get {
                return ResourceManager.GetString("Incompleted", resourceCulture);
            }
        }
        internal static string IncompleteDocumentsOrDetails {
            get {
                return ResourceManager.GetString("IncompleteDocumentsOrDetails", resourceCulture);
            }
        }
        internal static string InReview {
            get {
                return ResourceManager.GetString("InReview", resourceCulture);
            }
        }
        internal static string Instant {
            get {
                return ResourceManager.GetString("Instant", resourceCulture);
            }
        }
        internal static string Instruction {
            get {
                return ResourceManager.GetString("Instruction", resourceCulture);
            }
        }
        internal static string InstrumentPanel {
            get {
                return ResourceManager.GetString("InstrumentPanel", resourceCulture);
            }
        }
        internal static string InsufficientAmount {
            get {
                return ResourceManager.GetString("InsufficientAmount", resourceCulture);
            }
        }
        internal static string InsufficientLorbetraCredit {
            get {
                return ResourceManager.GetString("InsufficientLorbetraCredit", resourceCulture);
            }
        }
        internal static string InsufficientLorbetraCreditTopupMin {
            get {
                return ResourceManager.GetString("InsufficientLorbetraCreditTopupMin", resourceCulture);
            }
        }
        internal static string InsurancePackage {
            get {
                return ResourceManager.GetString("InsurancePackage", resourceCulture);
            }
        }
        internal static string InsuranceProvider {
            get {
                return ResourceManager.GetString("InsuranceProvider", resourceCulture);
            }
        }
        internal static string Interior {
            get {
                return ResourceManager.GetString("Interior", resourceCulture);
            }
        }
        internal static string InternationalLicense {
            get {
                return ResourceManager.GetString("InternationalLicense", resourceCulture);
            }
        }
        internal static string InvalidAmount {
            get {
                return ResourceManager.GetString("InvalidAmount", resourceCulture);
            }
        }
        internal static string InvalidBankAccount {
            get {
                return ResourceManager.GetString("InvalidBankAccount", resourceCulture);
            }
        }
        internal static string InvalidCarInsuranceDate {
            get {
                return ResourceManager.GetString("InvalidCarInsuranceDate", resourceCulture);
            }
        }
        internal static string InvalidDate {
            get {
                return ResourceManager.GetString("InvalidDate", resourceCulture);
            }
        }
        internal static string InvalidEmailFormat {
            get {
                return ResourceManager.GetString("InvalidEmailFormat", resourceCulture);
            }
        }
        internal static string InvalidPasswordFormat {
            get {
                return ResourceManager.GetString("InvalidPasswordFormat", resourceCulture);
            }
        }
        internal static string InvalidSumInsuredValue {
            get {
                return ResourceManager.GetString("InvalidSumInsuredValue", resourceCulture);
            }
        }
        internal static string InvalidTimeSelected {
            get {
                return ResourceManager.GetString("InvalidTimeSelected", resourceCulture);
            }
        }
        internal static string InvalidYear {
            get {
                return ResourceManager.GetString("InvalidYear", resourceCulture);
            }
        }
        internal static string InviteFriends {
            get {
                return ResourceManager.GetString("InviteFriends", resourceCulture);
            }
        }
        internal static string InviteFriendsDesc {
            get {
                return ResourceManager.GetString("InviteFriendsDesc", resourceCulture);
            }
        }
        internal static string InviteFriendsTitle {
            get {
                return ResourceManager.GetString("InviteFriendsTitle", resourceCulture);
            }
        }
        internal static string IsRequired {
            get {
                return ResourceManager.GetString("IsRequired", resourceCulture);
            }
        }
        internal static string IsYourBankAccount {
            get {
                return ResourceManager.GetString("IsYourBankAccount", resourceCulture);
            }
        }
        internal static string JourneyDetails {
            get {
                return ResourceManager.GetString("JourneyDetails", resourceCulture);
            }
        }
        internal static string JourneyLateReturn {
            get {
                return ResourceManager.GetString("JourneyLateReturn", resourceCulture);
            }
        }
        internal static string JourneyTime {
            get {
                return ResourceManager.GetString("JourneyTime", resourceCulture);
            }
        }
        internal static string LastName {
            get {
                return ResourceManager.GetString("LastName", resourceCulture);
            }
        }
        internal static string LateReturn {
            get {
                return ResourceManager.GetString("LateReturn", resourceCulture);
            }
        }
        internal static string LateReturnPenalty {
            get {
                return ResourceManager.GetString("LateReturnPenalty", resourceCulture);
            }
        }
        internal static string Left {
            get {
                return ResourceManager.GetString("Left", resourceCulture);
            }
        }
        internal static string Less15MinPenalty {
            get {
                return ResourceManager.GetString("Less15MinPenalty", resourceCulture);
            }
        }
        internal static string LicenseDocument {
            get {
                return ResourceManager.GetString("LicenseDocument", resourceCulture);
            }
        }
        internal static string LicenseExpiryDate {
            get {
                return ResourceManager.GetString("LicenseExpiryDate", resourceCulture);
            }
        }
        internal static string LicenseNumber {
            get {
                return ResourceManager.GetString("LicenseNumber", resourceCulture);
            }
        }
        internal static string LicenseType {
            get {
                return ResourceManager.GetString("LicenseType", resourceCulture);
            }
        }
        internal static string ListCar {
            get {
                return ResourceManager.GetString("ListCar", resourceCulture);
            }
        }
        internal static string Listed {
            get {
                return ResourceManager.GetString("Listed", resourceCulture);
            }
        }
        internal static string Loading {
            get {
                return ResourceManager.GetString("Loading", resourceCulture);
            }
        }
        internal static string LocationAccessPermission {
            get {
                return ResourceManager.GetString("LocationAccessPermission", resourceCulture);
            }
        }
        internal static string Login {
            get {
                return ResourceManager.GetString("Login", resourceCulture);
            }
        }
        internal static string LogOut {
            get {
                return ResourceManager.GetString("LogOut", resourceCulture);
            }
        }
        internal static string LogoutConfirmation {
            get {
                return ResourceManager.GetString("LogoutConfirmation", resourceCulture);
            }
        }
        internal static string Long_termBooking {
            get {
                return ResourceManager.GetString("Long-termBooking", resourceCulture);
            }
        }
        internal static string MakeAReport {
            get {
                return ResourceManager.GetString("MakeAReport", resourceCulture);
            }
        }
        internal static string MakePayment {
            get {
                return ResourceManager.GetString("MakePayment", resourceCulture);
            }
        }
        internal static string MalaysiaCitizen {
            get {
                return ResourceManager.GetString("MalaysiaCitizen", resourceCulture);
            }
        }
        internal static string MalaysiaLicense {
            get {
                return ResourceManager.GetString("MalaysiaLicense", resourceCulture);
            }
        }
        internal static string ManageCar {
            get {
                return ResourceManager.GetString("ManageCar", resourceCulture);
            }
        }
        internal static string ManageCars {
            get {
                return ResourceManager.GetString("ManageCars", resourceCulture);
            }
        }
        internal static string ManagePaymentMethods {
            get {
                return ResourceManager.GetString("ManagePaymentMethods", resourceCulture);
            }
        }
        internal static string Manual {
            get {
                return ResourceManager.GetString("Manual", resourceCulture);
            }
        }
        internal static string MeetGuestPickupPoint {
            get {
                return ResourceManager.GetString("MeetGuestPickupPoint", resourceCulture);
            }
        }
        internal static string MessageSentToGuest {
            get {
                return ResourceManager.GetString("MessageSentToGuest", resourceCulture);
            }
        }
        internal static string Meter {
            get {
                return ResourceManager.GetString("Meter", resourceCulture);
            }
        }
        internal static string MeterFuel {
            get {
                return ResourceManager.GetString("MeterFuel", resourceCulture);
            }
        }
        internal static string Mileage_Reading {
            get {
                return ResourceManager.GetString("Mileage Reading", resourceCulture);
            }
        }
        internal static string MileageReading {
            get {
                return ResourceManager.GetString("MileageReading", resourceCulture);
            }
        }
        internal static string MileageReadingIsRequired {
            get {
                return ResourceManager.GetString("MileageReadingIsRequired", resourceCulture);
            }
        }
        internal static string MileageTravelled {
            get {
                return ResourceManager.GetString("MileageTravelled", resourceCulture);
            }
        }
        internal static string MinFees {
            get {
                return ResourceManager.GetString("MinFees", resourceCulture);
            }
        }
        internal static string MinHour {
            get {
                return ResourceManager.GetString("MinHour", resourceCulture);
            }
        }
        internal static string MinHourBookingFail {
            get {
                return ResourceManager.GetString("MinHourBookingFail", resourceCulture);
            }
        }
        internal static string MinSpendOfVoucher {
            get {
                return ResourceManager.GetString("MinSpendOfVoucher", resourceCulture);
            }
        }
        internal static string Misc {
            get {
                return ResourceManager.GetString("Misc", resourceCulture);
            }
        }
        internal static string More15MinPenalty {
            get {
                return ResourceManager.GetString("More15MinPenalty", resourceCulture);
            }
        }
        internal static string More8HourPenalty {
            get {
                return ResourceManager.GetString("More8HourPenalty", resourceCulture);
            }
        }
        internal static string MoreDetails {
            get {
                return ResourceManager.GetString("MoreDetails", resourceCulture);
            }
        }
        internal static string MyPromos {
            get {
                return ResourceManager.GetString("MyPromos", resourceCulture);
            }
        }
        internal static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        internal static string NameReminder {
            get {
                return ResourceManager.GetString("NameReminder", resourceCulture);
            }
        }
        internal static string Nearby {
            get {
                return ResourceManager.GetString("Nearby", resourceCulture);
            }
        }
        internal static string NetworkIssueMessage {
            get {
                return ResourceManager.GetString("NetworkIssueMessage", resourceCulture);
            }
        }
        internal static string New {
            get {
                return ResourceManager.GetString("New", resourceCulture);
            }
        }
        internal static string NewAddress {
            get {
                return ResourceManager.GetString("NewAddress", resourceCulture);
            }
        }
        internal static string NewVersionMessage {
            get {
                return ResourceManager.GetString("NewVersionMessage", resourceCulture);
            }
        }
        internal static string Next {
            get {
                return ResourceManager.GetString("Next", resourceCulture);
            }
        }
        internal static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        internal static string NoAirport {
            get {
                return ResourceManager.GetString("NoAirport", resourceCulture);
            }
        }
        internal static string NoCamera {
            get {
                return ResourceManager.GetString("NoCamera", resourceCulture);
            }
        }
        internal static string NoCameraAvailable {
            get {
                return ResourceManager.GetString("NoCameraAvailable", resourceCulture);
            }
        }
        internal static string NoCarAvailable {
            get {
                return ResourceManager.GetString("NoCarAvailable", resourceCulture);
            }
        }
        internal static string NoCarsAdded {
            get {
                return ResourceManager.GetString("NoCarsAdded", resourceCulture);
            }
        }
        internal static string NoCarsNearby {
            get {
                return ResourceManager.GetString("NoCarsNearby", resourceCulture);
            }
        }
        internal static string NoCompletedRentals {
            get {
                return ResourceManager.GetString("NoCompletedRentals", resourceCulture);
            }
        }
        internal static string NoInternet {
            get {
                return ResourceManager.GetString("NoInternet", resourceCulture);
            }
        }
        internal static string NonMalaysianPassport {
            get {
                return ResourceManager.GetString("NonMalaysianPassport", resourceCulture);
            }
        }
        internal static string NoNotification {
            get {
                return ResourceManager.GetString("NoNotification", resourceCulture);
            }
        }
        internal static string NoOnGoingRentals {
            get {
                return ResourceManager.GetString("NoOnGoingRentals", resourceCulture);
            }
        }
        internal static string NoOutstandingPayment {
            get {
                return ResourceManager.GetString("NoOutstandingPayment", resourceCulture);
            }
        }
        internal static string NoPromo {
            get {
                return ResourceManager.GetString("NoPromo", resourceCulture);
            }
        }
        internal static string NoRequest {
            get {
                return ResourceManager.GetString("NoRequest", resourceCulture);
            }
        }
        internal static string NoRunner {
            get {
                return ResourceManager.GetString("NoRunner", resourceCulture);
            }
        }
        internal static string NoSavedCars {
            get {
                return ResourceManager.GetString("NoSavedCars", resourceCulture);
            }
        }
        internal static string NotAbleToExtend {
            get {
                return ResourceManager.GetString("NotAbleToExtend", resourceCulture);
            }
        }
        internal static string NotAbleToStart {
            get {
                return ResourceManager.GetString("NotAbleToStart", resourceCulture);
            }
        }
        internal static string NotAllowProceed {
            get {
                return ResourceManager.GetString("NotAllowProceed", resourceCulture);
            }
        }
        internal static string NotAllowToExtend {
            get {
                return ResourceManager.GetString("NotAllowToExtend", resourceCulture);
            }
        }
        internal static string NotAvailableTime {
            get {
                return ResourceManager.GetString("NotAvailableTime", resourceCulture);
            }
        }
        internal static string NotAvailableToExtend {
            get {
                return ResourceManager.GetString("NotAvailableToExtend", resourceCulture);
            }
        }
        internal static string Note {
            get {
                return ResourceManager.GetString("Note", resourceCulture);
            }
        }
        internal static string Notifications {
            get {
                return ResourceManager.GetString("Notifications", resourceCulture);
            }
        }
        internal static string NotifiedSMS {
            get {
                return ResourceManager.GetString("NotifiedSMS", resourceCulture);
            }
        }
        internal static string NotSupported {
            get {
                return ResourceManager.GetString("NotSupported", resourceCulture);
            }
        }
        internal static string NotSupportingThisFunction {
            get {
                return ResourceManager.GetString("NotSupportingThisFunction", resourceCulture);
            }
        }
        internal static string NotYourNumber {
            get {
                return ResourceManager.GetString("NotYourNumber", resourceCulture);
            }
        }
        internal static string NoUpcomingRentals {
            get {
                return ResourceManager.GetString("NoUpcomingRentals", resourceCulture);
            }
        }
        internal static string NumericField {
            get {
                return ResourceManager.GetString("NumericField", resourceCulture);
            }
        }
        internal static string Odd {
            get {
                return ResourceManager.GetString("Odd", resourceCulture);
            }
        }
        internal static string OnGoing {
            get {
                return ResourceManager.GetString("OnGoing", resourceCulture);
            }
        }
        internal static string OnlineBanking {
            get {
                return ResourceManager.GetString("OnlineBanking", resourceCulture);
            }
        }
        internal static string Optional {
            get {
                return ResourceManager.GetString("Optional", resourceCulture);
            }
        }
        internal static string OptionalGuidance {
            get {
                return ResourceManager.GetString("OptionalGuidance", resourceCulture);
            }
        }
        internal static string OptionalReferralCode {
            get {
                return ResourceManager.GetString("OptionalReferralCode", resourceCulture);
            }
        }
        internal static string OriginalCost25sen {
            get {
                return ResourceManager.GetString("OriginalCost25sen", resourceCulture);
            }
        }
        internal static string Others {
            get {
                return ResourceManager.GetString("Others", resourceCulture);
            }
        }
        internal static string OutstandingPayment {
            get {
                return ResourceManager.GetString("OutstandingPayment", resourceCulture);
            }
        }
        internal static string OutstandingPayments {
            get {
                return ResourceManager.GetString("OutstandingPayments", resourceCulture);
            }
        }
        internal static string OutstandingPaymentSuccessful {
            get {
                return ResourceManager.GetString("OutstandingPaymentSuccessful", resourceCulture);
            }
        }
        internal static string Owner {
            get {
                return ResourceManager.GetString("Owner", resourceCulture);
            }
        }
        internal static string OwnerCarDescPlaceholder {
            get {
                return ResourceManager.GetString("OwnerCarDescPlaceholder", resourceCulture);
            }
        }
        internal static string Password {
            get {
                return ResourceManager.GetString("Password", resourceCulture);
            }
        }
        internal static string PasswordNotSameConfirmPassword {
            get {
                return ResourceManager.GetString("PasswordNotSameConfirmPassword", resourceCulture);
            }
        }
        internal static string PasswordResetSuccessfully {
            get {
                return ResourceManager.GetString("PasswordResetSuccessfully", resourceCulture);
            }
        }
        internal static string PaymentDetails {
            get {
                return ResourceManager.GetString("PaymentDetails", resourceCulture);
            }
        }
        internal static string PaymentSummary {
            get {
                return ResourceManager.GetString("PaymentSummary", resourceCulture);
            }
        }
        internal static string PayNow {
            get {
                return ResourceManager.GetString("PayNow", resourceCulture);
            }
        }
        internal static string PenaltyMessage {
            get {
                return ResourceManager.GetString("PenaltyMessage", resourceCulture);
            }
        }
        internal static string PenaltyPopupContent {
            get {
                return ResourceManager.GetString("PenaltyPopupContent", resourceCulture);
            }
        }
        internal static string PenaltyPopupTitle {
            get {
                return ResourceManager.GetString("PenaltyPopupTitle", resourceCulture);
            }
        }
        internal static string Pending {
            get {
                return ResourceManager.GetString("Pending", resourceCulture);
            }
        }
        internal static string PendingApproval {
            get {
                return ResourceManager.GetString("PendingApproval", resourceCulture);
            }
        }
        internal static string PendingApprovalDesc {
            get {
                return ResourceManager.GetString("PendingApprovalDesc", resourceCulture);
            }
        }
        internal static string PendingCompletion {
            get {
                return ResourceManager.GetString("PendingCompletion", resourceCulture);
            }
        }
        internal static string PendingRegistration {
            get {
                return ResourceManager.GetString("PendingRegistration", resourceCulture);
            }
        }
        internal static string PendingVerification {
            get {
                return ResourceManager.GetString("PendingVerification", resourceCulture);
            }
        }
        internal static string PendingVerificationDesc {
            get {
                return ResourceManager.GetString("PendingVerificationDesc", resourceCulture);
            }
        }
        internal static string PerDay {
            get {
                return ResourceManager.GetString("PerDay", resourceCulture);
            }
        }
        internal static string PerHour {
            get {
                return ResourceManager.GetString("PerHour", resourceCulture);
            }
        }
        internal static string Permission {
            get {
                return ResourceManager.GetString("Permission", resourceCulture);
            }
        }
        internal static string PersonalDetails {
            get {
                return ResourceManager.GetString("PersonalDetails", resourceCulture);
            }
        }
        internal static string Petrol {
            get {
                return ResourceManager.GetString("Petrol", resourceCulture);
            }
        }
        internal static string PhoneNumber {
            get {
                return ResourceManager.GetString("PhoneNumber", resourceCulture);
            }
        }
        internal static string PickPhoto {
            get {
                return ResourceManager.GetString("PickPhoto", resourceCulture);
            }
        }
        internal static string PickupAddressRequired {
            get {
                return ResourceManager.GetString("PickupAddressRequired", resourceCulture);
            }
        }
        internal static string PickupInstruction {
            get {
                return ResourceManager.GetString("PickupInstruction", resourceCulture);
            }
        }
        internal static string PickupTime {
            get {
                return ResourceManager.GetString("PickupTime", resourceCulture);
            }
        }
        internal static string PictureOfIDAndLicense {
            get {
                return ResourceManager.GetString("PictureOfIDAndLicense", resourceCulture);
            }
        }
        internal static string PicturesCar {
            get {
                return ResourceManager.GetString("PicturesCar", resourceCulture);
            }
        }
        internal static string PleaseAddValidAddress {
            get {
                return ResourceManager.GetString("PleaseAddValidAddress", resourceCulture);
            }
        }
        internal static string PleaseAllowHostToScanQrBelow {
            get {
                return ResourceManager.GetString("PleaseAllowHostToScanQrBelow", resourceCulture);
            }
        }
        internal static string PleaseCompleteKYCToProceed {
            get {
                return ResourceManager.GetString("PleaseCompleteKYCToProceed", resourceCulture);
            }
        }
        internal static string PleaseDeliverCarToLocationBelow {
            get {
                return ResourceManager.GetString("PleaseDeliverCarToLocationBelow", resourceCulture);
            }
        }
        internal static string PleaseEnterDesc {
            get {
                return ResourceManager.GetString("PleaseEnterDesc", resourceCulture);
            }
        }
        internal static string PleaseFillUpAllInfo {
            get {
                return ResourceManager.GetString("PleaseFillUpAllInfo", resourceCulture);
            }
        }
        internal static string PleaseKeyInMoreDetails {
            get {
                return ResourceManager.GetString("PleaseKeyInMoreDetails", resourceCulture);
            }
        }
        internal static string PleaseLoginToContinue {
            get {
                return ResourceManager.GetString("PleaseLoginToContinue", resourceCulture);
            }
        }
        internal static string PleaseReadyCar {
            get {
                return ResourceManager.GetString("PleaseReadyCar", resourceCulture);
            }
        }
        internal static string PleaseSelectAExtensionPackage {
            get {
                return ResourceManager.GetString("PleaseSelectAExtensionPackage", resourceCulture);
            }
        }
        internal static string PleaseSelectAPaymentMethod {
            get {
                return ResourceManager.GetString("PleaseSelectAPaymentMethod", resourceCulture);
            }
        }
        internal static string PleaseUploadRequiredPhotos {
            get {
                return ResourceManager.GetString("PleaseUploadRequiredPhotos", resourceCulture);
            }
        }
        internal static string Postcode {
            get {
                return ResourceManager.GetString("Postcode", resourceCulture);
            }
        }
        internal static string PreferredWayDropOff {
            get {
                return ResourceManager.GetString("PreferredWayDropOff", resourceCulture);
            }
        }
        internal static string PreferredWayPickup {
            get {
                return ResourceManager.GetString("PreferredWayPickup", resourceCulture);
            }
        }
        internal static string Price {
            get {
                return ResourceManager.GetString("Price", resourceCulture);
            }
        }
        internal static string PricePerDay {
            get {
                return ResourceManager.GetString("PricePerDay", resourceCulture);
            }
        }
        internal static string PricePerHour {
            get {
                return ResourceManager.GetString("PricePerHour", resourceCulture);
            }
        }
        internal static string Pricing {
            get {
                return ResourceManager.GetString("Pricing", resourceCulture);
            }
        }
        internal static string Primary {
            get {
                return ResourceManager.GetString("Primary", resourceCulture);
            }
        }
        internal static string PrivacyPolicy {
            get {
                return ResourceManager.GetString("PrivacyPolicy", resourceCulture);
            }
        }
        internal static string PrivacyPolicyDesc {
            get {
                return ResourceManager.GetString("PrivacyPolicyDesc", resourceCulture);
            }
        }
        internal static string Problems {
            get {
                return ResourceManager.GetString("Problems", resourceCulture);
            }
        }
        internal static string Proceed {
            get {
                return ResourceManager.GetString("Proceed", resourceCulture);
            }
        }
        internal static string ProceedScanQR {
            get {
                return ResourceManager.GetString("ProceedScanQR", resourceCulture);
            }
        }
        internal static string ProceedUploadPhotos {
            get {
                return ResourceManager.GetString("ProceedUploadPhotos", resourceCulture);
            }
        }
        internal static string ProcessedAt {
            get {
                return ResourceManager.GetString("ProcessedAt", resourceCulture);
            }
        }
        internal static string ProfilePicture {
            get {
                return ResourceManager.GetString("ProfilePicture", resourceCulture);
            }
        }
        internal static string Promos {
            get {
                return ResourceManager.GetString("Promos", resourceCulture);
            }
        }
        internal static string Promotions {
            get {
                return ResourceManager.GetString("Promotions", resourceCulture);
            }
        }
        internal static string ProvideExtraSecurity {
            get {
                return ResourceManager.GetString("ProvideExtraSecurity", resourceCulture);
            }
        }
        internal static string PushNotifications {
            get {
                return ResourceManager.GetString("PushNotifications", resourceCulture);
            }
        }
        internal static string Question {
            get {
                return ResourceManager.GetString("Question", resourceCulture);
            }
        }
        internal static string Quit {
            get {
                return ResourceManager.GetString("Quit", resourceCulture);
            }
        }
        internal static string Race {
            get {
                return ResourceManager.GetString("Race", resourceCulture);
            }
        }
        internal static string RateExperience {
            get {
                return ResourceManager.GetString("RateExperience", resourceCulture);
            }
        }
        internal static string RateYourExperience {
            get {
                return ResourceManager.GetString("RateYourExperience", resourceCulture);
            }
        }
        internal static string RateYourGuest {
            get {
                return ResourceManager.GetString("RateYourGuest", resourceCulture);
            }
        }
        internal static string Ratings {
            get {
                return ResourceManager.GetString("Ratings", resourceCulture);
            }
        }
        internal static string RatingsReviews {
            get {
                return ResourceManager.GetString("RatingsReviews", resourceCulture);
            }
        }
        internal static string ReadAndAgree {
            get {
                return ResourceManager.GetString("ReadAndAgree", resourceCulture);
            }
        }
        internal static string ReadyToList {
            get {
                return ResourceManager.GetString("ReadyToList", resourceCulture);
            }
        }
        internal static string ReadyToReturnCar {
            get {
                return ResourceManager.GetString("ReadyToReturnCar", resourceCulture);
            }
        }
        internal static string Rear {
            get {
                return ResourceManager.GetString("Rear", resourceCulture);
            }
        }
        internal static string RearSeat {
            get {
                return ResourceManager.GetString("RearSeat", resourceCulture);
            }
        }
        internal static string ReceiptPhotoIsRequired {
            get {
                return ResourceManager.GetString("ReceiptPhotoIsRequired", resourceCulture);
            }
        }
        internal static string RecentTransactions {
            get {
                return ResourceManager.GetString("RecentTransactions", resourceCulture);
            }
        }
        internal static string RecurrenceSpecificTime {
            get {
                return ResourceManager.GetString("RecurrenceSpecificTime", resourceCulture);
            }
        }
        internal static string Redeem {
            get {
                return ResourceManager.GetString("Redeem", resourceCulture);
            }
        }
        internal static string RedeemablePromos {
            get {
                return ResourceManager.GetString("RedeemablePromos", resourceCulture);
            }
        }
        internal static string ReferenceId {
            get {
                return ResourceManager.GetString("ReferenceId", resourceCulture);
            }
        }
        internal static string ReferenceNo {
            get {
                return ResourceManager.GetString("ReferenceNo", resourceCulture);
            }
        }
        internal static string ReferralCodeCopied {
            get {
                return ResourceManager.GetString("ReferralCodeCopied", resourceCulture);
            }
        }
        internal static string Refresh {
            get {
                return ResourceManager.GetString("Refresh", resourceCulture);
            }
        }
        internal static string RegistrationFailed {
            get {
                return ResourceManager.GetString("RegistrationFailed", resourceCulture);
            }
        }
        internal static string RegistrationNo {
            get {
                return ResourceManager.GetString("RegistrationNo", resourceCulture);
            }
        }
        internal static string RegistrationSuccessful {
            get {
                return ResourceManager.GetString("RegistrationSuccessful", resourceCulture);
            }
        }
        internal static string RejectBooking {
            get {
                return ResourceManager.GetString("RejectBooking", resourceCulture);
            }
        }
        internal static string RejectBookingDec {
            get {
                return ResourceManager.GetString("RejectBookingDec", resourceCulture);
            }
        }
        internal static string RejectedBooking {
            get {
                return ResourceManager.GetString("RejectedBooking", resourceCulture);
            }
        }
        internal static string RelatedBookingDetails {
            get {
                return ResourceManager.GetString("RelatedBookingDetails", resourceCulture);
            }
        }
        internal static string Remaining {
            get {
                return ResourceManager.GetString("Remaining", resourceCulture);
            }
        }
        internal static string Remarks {
            get {
                return ResourceManager.GetString("Remarks", resourceCulture);
            }
        }
        internal static string Remove {
            get {
                return ResourceManager.GetString("Remove", resourceCulture);
            }
        }
        internal static string RemoveBlockDays {
            get {
                return ResourceManager.GetString("RemoveBlockDays", resourceCulture);
            }
        }
        internal static string RemoveCar {
            get {
                return ResourceManager.GetString("RemoveCar", resourceCulture);
            }
        }
        internal static string RemoveCarConfirmation {
            get {
                return ResourceManager.GetString("RemoveCarConfirmation", resourceCulture);
            }
        }
        internal static string RentalAvailability {
            get {
                return ResourceManager.GetString("RentalAvailability", resourceCulture);
            }
        }
        internal static string RentalFeeIncome {
            get {
                return ResourceManager.GetString("RentalFeeIncome", resourceCulture);
            }
        }
        internal static string RentalPrice {
            get {
                return ResourceManager.GetString("RentalPrice", resourceCulture);
            }
        }
        internal static string RentalRequest {
            get {
                return ResourceManager.GetString("RentalRequest", resourceCulture);
            }
        }
        internal static string RentalRequests {
            get {
                return ResourceManager.GetString("RentalRequests", resourceCulture);
            }
        }
        internal static string Rentals {
            get {
                return ResourceManager.GetString("Rentals", resourceCulture);
            }
        }
        internal static string RentalTimeExtension {
            get {
                return ResourceManager.GetString("RentalTimeExtension", resourceCulture);
            }
        }
        internal static string RentalTransactionDetails {
            get {
                return ResourceManager.GetString("RentalTransactionDetails", resourceCulture);
            }
        }
        internal static string RentedBy {
            get {
                return ResourceManager.GetString("RentedBy", resourceCulture);
            }
        }
        internal static string Renter {
            get {
                return ResourceManager.GetString("Renter", resourceCulture);
            }
        }
        internal static string RentingSessionHasEnded {
            get {
                return ResourceManager.GetString("RentingSessionHasEnded", resourceCulture);
            }
        }
        internal static string RentingSessionStart {
            get {
                return ResourceManager.GetString("RentingSessionStart", resourceCulture);
            }
        }
        internal static string ReportBookingSession {
            get {
                return ResourceManager.GetString("ReportBookingSession", resourceCulture);
            }
        }
        internal static string ReportLate {
            get {
                return ResourceManager.GetString("ReportLate", resourceCulture);
            }
        }
        internal static string ReportLateNeverArrived {
            get {
                return ResourceManager.GetString("ReportLateNeverArrived", resourceCulture);
            }
        }
        internal static string ReportOrderConfirm {
            get {
                return ResourceManager.GetString("ReportOrderConfirm", resourceCulture);
            }
        }
        internal static string RequestDateTime {
            get {
                return ResourceManager.GetString("RequestDateTime", resourceCulture);
            }
        }
        internal static string RequiredUploadDamagedPhoto {
            get {
                return ResourceManager.GetString("RequiredUploadDamagedPhoto", resourceCulture);
            }
        }
        internal static string ResendCode {
            get {
                return ResourceManager.GetString("ResendCode", resourceCulture);
            }
        }
        internal static string Reset {
            get {
                return ResourceManager.GetString("Reset", resourceCulture);
            }
        }
        internal static string ResetInstruction {
            get {
                return ResourceManager.GetString("ResetInstruction", resourceCulture);
            }
        }
        internal static string ResetPassword {
            get {
                return ResourceManager.GetString("ResetPassword", resourceCulture);
            }
        }
        internal static string ResetSelection {
            get {
                return ResourceManager.GetString("ResetSelection", resourceCulture);
            }
        }
        internal static string ReturnAddress {
            get {
                return ResourceManager.GetString("ReturnAddress", resourceCulture);
            }
        }
        internal static string ReturnAddressRequired {
            get {
                return ResourceManager.GetString("ReturnAddressRequired", resourceCulture);
            }
        }
        internal static string ReturnCar {
            get {
                return ResourceManager.GetString("ReturnCar", resourceCulture);
            }
        }
        internal static string ReturnCarDesc {
            get {
                return ResourceManager.GetString("ReturnCarDesc", resourceCulture);
            }
        }
        internal static string ReturnMessage {
            get {
                return ResourceManager.GetString("ReturnMessage", resourceCulture);
            }
        }
        internal static string ReviewBooking {
            get {
                return ResourceManager.GetString("ReviewBooking", resourceCulture);
            }
        }
        internal static string ReviewsFromHost {
            get {
                return ResourceManager.GetString("ReviewsFromHost", resourceCulture);
            }
        }
        internal static string ReviewsFromHosts {
            get {
                return ResourceManager.GetString("ReviewsFromHosts", resourceCulture);
            }
        }
        internal static string Right {
            get {
                return ResourceManager.GetString("Right", resourceCulture);
            }
        }
        internal static string RoadTax {
            get {
                return ResourceManager.GetString("RoadTax", resourceCulture);
            }
        }
        internal static string Runner {
            get {
                return ResourceManager.GetString("Runner", resourceCulture);
            }
        }
        internal static string RunnerArrived {
            get {
                return ResourceManager.GetString("RunnerArrived", resourceCulture);
            }
        }
        internal static string RunnerCollectedCar {
            get {
                return ResourceManager.GetString("RunnerCollectedCar", resourceCulture);
            }
        }
        internal static string RunnerCollection {
            get {
                return ResourceManager.GetString("RunnerCollection", resourceCulture);
            }
        }
        internal static string RunnerComeCollectCar {
            get {
                return ResourceManager.GetString("RunnerComeCollectCar", resourceCulture);
            }
        }
        internal static string RunnerComing {
            get {
                return ResourceManager.GetString("RunnerComing", resourceCulture);
            }
        }
        internal static string RunnerComingPickupCar {
            get {
                return ResourceManager.GetString("RunnerComingPickupCar", resourceCulture);
            }
        }
        internal static string RunnerDeliver {
            get {
                return ResourceManager.GetString("RunnerDeliver", resourceCulture);
            }
        }
        internal static string RunnerDelivering {
            get {
                return ResourceManager.GetString("RunnerDelivering", resourceCulture);
            }
        }
        internal static string RunnerDeliveringCar {
            get {
                return ResourceManager.GetString("RunnerDeliveringCar", resourceCulture);
            }
        }
        internal static string RunnerDeliveringToGuest {
            get {
                return ResourceManager.GetString("RunnerDeliveringToGuest", resourceCulture);
            }
        }
        internal static string RunnerDeliveringToYou {
            get {
                return ResourceManager.GetString("RunnerDeliveringToYou", resourceCulture);
            }
        }
        internal static string RunnerDeparted {
            get {
                return ResourceManager.GetString("RunnerDeparted", resourceCulture);
            }
        }
        internal static string RunnerDroppedOff {
            get {
                return ResourceManager.GetString("RunnerDroppedOff", resourceCulture);
            }
        }
        internal static string RunnerDroppingOff {
            get {
                return ResourceManager.GetString("RunnerDroppingOff", resourceCulture);
            }
        }
        internal static string RunnerETA {
            get {
                return ResourceManager.GetString("RunnerETA", resourceCulture);
            }
        }
        internal static string RunnerFound {
            get {
                return ResourceManager.GetString("RunnerFound", resourceCulture);
            }
        }
        internal static string RunnerGettingReady {
            get {
                return ResourceManager.GetString("RunnerGettingReady", resourceCulture);
            }
        }
        internal static string RunnerGoingCollectCar {
            get {
                return ResourceManager.GetString("RunnerGoingCollectCar", resourceCulture);
            }
        }
        internal static string RunnerGoingPickupCar {
            get {
                return ResourceManager.GetString("RunnerGoingPickupCar", resourceCulture);
            }
        }
        internal static string RunnerIsComing {
            get {
                return ResourceManager.GetString("RunnerIsComing", resourceCulture);
            }
        }
        internal static string RunnerIsDeliveredYourCar {
            get {
                return ResourceManager.GetString("RunnerIsDeliveredYourCar", resourceCulture);
            }
        }
        internal static string RunnerPickup {
            get {
                return ResourceManager.GetString("RunnerPickup", resourceCulture);
            }
        }
        internal static string RunnerPickupCar {
            get {
                return ResourceManager.GetString("RunnerPickupCar", resourceCulture);
            }
        }
        internal static string RunnerPickupCarScanQR {
            get {
                return ResourceManager.GetString("RunnerPickupCarScanQR", resourceCulture);
            }
        }
        internal static string RunnerReachDestination {
            get {
                return ResourceManager.GetString("RunnerReachDestination", resourceCulture);
            }
        }
        internal static string RunnerReachedDestination {
            get {
                return ResourceManager.GetString("RunnerReachedDestination", resourceCulture);
            }
        }
        internal static string RunnerReturning {
            get {
                return ResourceManager.GetString("RunnerReturning", resourceCulture);
            }
        }
        internal static string RunnerReturningToYou {
            get {
                return ResourceManager.GetString("RunnerReturningToYou", resourceCulture);
            }
        }
        internal static string RunnerUploadedPhoto {
            get {
                return ResourceManager.GetString("RunnerUploadedPhoto", resourceCulture);
            }
        }
        internal static string RunnerWillDeliverCar {
            get {
                return ResourceManager.GetString("RunnerWillDeliverCar", resourceCulture);
            }
        }
        internal static string Rush {
            get {
                return ResourceManager.GetString("Rush", resourceCulture);
            }
        }
        internal static string RushAlertHeader {
            get {
                return ResourceManager.GetString("RushAlertHeader", resourceCulture);
            }
        }
        internal static string RushCommissionRate {
            get {
                return ResourceManager.GetString("RushCommissionRate", resourceCulture);
            }
        }
        internal static string RushDescription {
            get {
                return ResourceManager.GetString("RushDescription", resourceCulture);
            }
        }
        internal static string RushFilter {
            get {
                return ResourceManager.GetString("RushFilter", resourceCulture);
            }
        }
        internal static string RushHour {
            get {
                return ResourceManager.GetString("RushHour", resourceCulture);
            }
        }
        internal static string SamplePromo {
            get {
                return ResourceManager.GetString("SamplePromo", resourceCulture);
            }
        }
        internal static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }
        internal static string SavedCars {
            get {
                return ResourceManager.GetString("SavedCars", resourceCulture);
            }
        }
        internal static string ScanQRCode {
            get {
                return ResourceManager.GetString("ScanQRCode", resourceCulture);
            }
        }
        internal static string ScanQRTitle {
            get {
                return ResourceManager.GetString("ScanQRTitle", resourceCulture);
            }
        }
        internal static string ScanRunnerQRCode {
            get {
                return ResourceManager.GetString("ScanRunnerQRCode", resourceCulture);
            }
        }
        internal static string Schedule {
            get {
                return ResourceManager.GetString("Schedule", resourceCulture);
            }
        }
        internal static string Search {
            get {
                return ResourceManager.GetString("Search", resourceCulture);
            }
        }
        internal static string SearchingRunner {
            get {
                return ResourceManager.GetString("SearchingRunner", resourceCulture);
            }
        }
        internal static string SearchPlace {
            get {
                return ResourceManager.GetString("SearchPlace", resourceCulture);
            }
        }
        internal static string Seats {
            get {
                return ResourceManager.GetString("Seats", resourceCulture);
            }
        }
        internal static string SecurityReasons {
            get {
                return ResourceManager.GetString("SecurityReasons", resourceCulture);
            }
        }
        internal static string SeeAll {
            get {
                return ResourceManager.GetString("SeeAll", resourceCulture);
            }
        }
        internal static string SeeAllReviews {
            get {
                return ResourceManager.GetString("SeeAllReviews", resourceCulture);
            }
        }
        internal static string Select {
            get {
                return ResourceManager.GetString("Select", resourceCulture);
            }
        }
        internal static string SelectADeliveryAddress {
            get {
                return ResourceManager.GetString("SelectADeliveryAddress", resourceCulture);
            }
        }
        internal static string SelectAnAddress {
            get {
                return ResourceManager.GetString("SelectAnAddress", resourceCulture);
            }
        }
        internal static string SelectAvailability {
            get {
                return ResourceManager.GetString("SelectAvailability", resourceCulture);
            }
        }
        internal static string SelectAvailableDays {
            get {
                return ResourceManager.GetString("SelectAvailableDays", resourceCulture);
            }
        }
        internal static string SelectBookingPeriod {
            get {
                return ResourceManager.GetString("SelectBookingPeriod", resourceCulture);
            }
        }
        internal static string SelectCarBodyType {
            get {
                return ResourceManager.GetString("SelectCarBodyType", resourceCulture);
            }
        }
        internal static string SelectCarBrand {
            get {
                return ResourceManager.GetString("SelectCarBrand", resourceCulture);
            }
        }
        internal static string SelectCarBrandFirst {
            get {
                return ResourceManager.GetString("SelectCarBrandFirst", resourceCulture);
            }
        }
        internal static string SelectCarModel {
            get {
                return ResourceManager.GetString("SelectCarModel", resourceCulture);
            }
        }
        internal static string SelectCarType {
            get {
                return ResourceManager.GetString("SelectCarType", resourceCulture);
            }
        }
        internal static string SelectCarWarranty {
            get {
                return ResourceManager.GetString("SelectCarWarranty", resourceCulture);
            }
        }
        internal static string SelectDate {
            get {
                return ResourceManager.GetString("SelectDate", resourceCulture);
            }
        }
        internal static string SelectedTimeNotAvailableDesc {
            get {
                return ResourceManager.GetString("SelectedTimeNotAvailableDesc", resourceCulture);
            }
        }
        internal static string SelectedTimeNotAvailableTitle {
            get {
                return ResourceManager.GetString("SelectedTimeNotAvailableTitle", resourceCulture);
            }
        }
        internal static string SelectInsuranceProvider {
            get {
                return ResourceManager.GetString("SelectInsuranceProvider", resourceCulture);
            }
        }
        internal static string SelectLicenseType {
            get {
                return ResourceManager.GetString("SelectLicenseType", resourceCulture);
            }
        }
        internal static string SelectOne {
            get {
                return ResourceManager.GetString("SelectOne", resourceCulture);
            }
        }
        internal static string SelectPhoto {
            get {
                return ResourceManager.GetString("SelectPhoto", resourceCulture);
            }
        }
        internal static string SelectRequiredField {
            get {
                return ResourceManager.GetString("SelectRequiredField", resourceCulture);
            }
        }
        internal static string SelectYear {
            get {
                return ResourceManager.GetString("SelectYear", resourceCulture);
            }
        }
        internal static string SelfCollect {
            get {
                return ResourceManager.GetString("SelfCollect", resourceCulture);
            }
        }
        internal static string SelfDeliver {
            get {
                return ResourceManager.GetString("SelfDeliver", resourceCulture);
            }
        }
        internal static string SelfDeliveryDesc {
            get {
                return ResourceManager.GetString("SelfDeliveryDesc", resourceCulture);
            }
        }
        internal static string Selfie {
            get {
                return ResourceManager.GetString("Selfie", resourceCulture);
            }
        }
        internal static string SelfieDL {
            get {
                return ResourceManager.GetString("SelfieDL", resourceCulture);
            }
        }
        internal static string SelfieIC {
            get {
                return ResourceManager.GetString("SelfieIC", resourceCulture);
            }
        }
        internal static string SelfieWithIDAndLicense {
            get {
                return ResourceManager.GetString("SelfieWithIDAndLicense", resourceCulture);
            }
        }
        internal static string SelfieWithLicense {
            get {
                return ResourceManager.GetString("SelfieWithLicense", resourceCulture);
            }
        }
        internal static string SelfPickup {
            get {
                return ResourceManager.GetString("SelfPickup", resourceCulture);
            }
        }
        internal static string SelfReturn {
            get {
                return ResourceManager.GetString("SelfReturn", resourceCulture);
            }
        }
        internal static string SessionEnded {
            get {
                return ResourceManager.GetString("SessionEnded", resourceCulture);
            }
        }
        internal static string SessionEndedDesc {
            get {
                return ResourceManager.GetString("SessionEndedDesc", resourceCulture);
            }
        }
        internal static string SetAnHourlyRate {
            get {
                return ResourceManager.GetString("SetAnHourlyRate", resourceCulture);
            }
        }
        internal static string SetAsPrimary {
            get {
                return ResourceManager.GetString("SetAsPrimary", resourceCulture);
            }
        }
        internal static string SetAvailableDate {
            get {
                return ResourceManager.GetString("SetAvailableDate", resourceCulture);
            }
        }
        internal static string SetCardPrimary {
            get {
                return ResourceManager.GetString("SetCardPrimary", resourceCulture);
            }
        }
        internal static string SetDefaultAddress {
            get {
                return ResourceManager.GetString("SetDefaultAddress", resourceCulture);
            }
        }
        internal static string Settings {
            get {
                return ResourceManager.GetString("Settings", resourceCulture);
            }
        }
        internal static string ShareDownloadLink {
            get {
                return ResourceManager.GetString("ShareDownloadLink", resourceCulture);
            }
        }
        internal static string ShareDownloadMessage {
            get {
                return ResourceManager.GetString("ShareDownloadMessage", resourceCulture);
            }
        }
        internal static string ShareReferralCodeInstruction {
            get {
                return ResourceManager.GetString("ShareReferralCodeInstruction", resourceCulture);
            }
        }
        internal static string ShareYourExperienceAndHelpOthersMakeBetterChoice {
            get {
                return ResourceManager.GetString("ShareYourExperienceAndHelpOthersMakeBetterChoice", resourceCulture);
            }
        }
        internal static string ShareYourExperienceHere {
            get {
                return ResourceManager.GetString("ShareYourExperienceHere", resourceCulture);
            }
        }
        internal static string ShowCars {
            get {
                return ResourceManager.GetString("ShowCars", resourceCulture);
            }
        }
        internal static string ShowDisplay {
            get {
                return ResourceManager.GetString("ShowDisplay", resourceCulture);
            }
        }
        internal static string ShowQRCode {
            get {
                return ResourceManager.GetString("ShowQRCode", resourceCulture);
            }
        }
        internal static string SignUp {
            get {
                return ResourceManager.GetString("SignUp", resourceCulture);
            }
        }
        internal static string SignUpReminder {
            get {
                return ResourceManager.GetString("SignUpReminder", resourceCulture);
            }
        }
        internal static string Skip {
            get {
                return ResourceManager.GetString("Skip", resourceCulture);
            }
        }
        internal static string SomethingsWrong {
            get {
                return ResourceManager.GetString("SomethingsWrong", resourceCulture);
            }
        }
        internal static string SortBy {
            get {
                return ResourceManager.GetString("SortBy", resourceCulture);
            }
        }
        internal static string SpecialCharacterOrSymbolIsNotAllowed {
            get {
                return ResourceManager.GetString("SpecialCharacterOrSymbolIsNotAllowed", resourceCulture);
            }
        }
        internal static string StartDate {
            get {
                return ResourceManager.GetString("StartDate", resourceCulture);
            }
        }
        internal static string StartTime {
            get {
                return ResourceManager.GetString("StartTime", resourceCulture);
            }
        }
        internal static string State {
            get {
                return ResourceManager.GetString("State", resourceCulture);
            }
        }
        internal static string Step1 {
            get {
                return ResourceManager.GetString("Step1", resourceCulture);
            }
        }
        internal static string Step2 {
            get {
                return ResourceManager.GetString("Step2", resourceCulture);
            }
        }
        internal static string Step3 {
            get {
                return ResourceManager.GetString("Step3", resourceCulture);
            }
        }
        internal static string Step4 {
            get {
                return ResourceManager.GetString("Step4", resourceCulture);
            }
        }
        internal static string Step5 {
            get {
                return ResourceManager.GetString("Step5", resourceCulture);
            }
        }
        internal static string String1 {
            get {
                return ResourceManager.GetString("String1", resourceCulture);
            }
        }
        internal static string String2 {
            get {
                return ResourceManager.GetString("String2", resourceCulture);
            }
        }
        internal static string SubmissionDesc {
            get {
                return ResourceManager.GetString("SubmissionDesc", resourceCulture);
            }
        }
        internal static string Submit {
            get {
                return ResourceManager.GetString("Submit", resourceCulture);
            }
        }
        internal static string SubmitInfo {
            get {
                return ResourceManager.GetString("SubmitInfo", resourceCulture);
            }
        }
        internal static string SubmitPhoto {
            get {
                return ResourceManager.GetString("SubmitPhoto", resourceCulture);
            }
        }
        internal static string SubmitReport {
            get {
                return ResourceManager.GetString("SubmitReport", resourceCulture);
            }
        }
        internal static string SubmittedAt {
            get {
                return ResourceManager.GetString("SubmittedAt", resourceCulture);
            }
        }
        internal static string SubmittedForApproval {
            get {
                return ResourceManager.GetString("SubmittedForApproval", resourceCulture);
            }
        }
        internal static string Subtotal {
            get {
                return ResourceManager.GetString("Subtotal", resourceCulture);
            }
        }
        internal static string Success {
            get {
                return ResourceManager.GetString("Success", resourceCulture);
            }
        }
        internal static string SumInsuredValue {
            get {
                return ResourceManager.GetString("SumInsuredValue", resourceCulture);
            }
        }
        internal static string SureDeleteAccount {
            get {
                return ResourceManager.GetString("SureDeleteAccount", resourceCulture);
            }
        }
        internal static string SureDeleteBlockDate {
            get {
                return ResourceManager.GetString("SureDeleteBlockDate", resourceCulture);
            }
        }
        internal static string SureList {
            get {
                return ResourceManager.GetString("SureList", resourceCulture);
            }
        }
        internal static string SuretoEnd {
            get {
                return ResourceManager.GetString("SuretoEnd", resourceCulture);
            }
        }
        internal static string SureToSkip {
            get {
                return ResourceManager.GetString("SureToSkip", resourceCulture);
            }
        }
        internal static string SureToSkipReview {
            get {
                return ResourceManager.GetString("SureToSkipReview", resourceCulture);
            }
        }
        internal static string SureToSubmit {
            get {
                return ResourceManager.GetString("SureToSubmit", resourceCulture);
            }
        }
        internal static string SureUnlist {
            get {
                return ResourceManager.GetString("SureUnlist", resourceCulture);
            }
        }
        internal static string TakeGuestLicense {
            get {
                return ResourceManager.GetString("TakeGuestLicense", resourceCulture);
            }
        }
        internal static string TakePhotoCar {
            get {
                return ResourceManager.GetString("TakePhotoCar", resourceCulture);
            }
        }
        internal static string TakePhotoCurrentMeter {
            get {
                return ResourceManager.GetString("TakePhotoCurrentMeter", resourceCulture);
            }
        }
        internal static string TenPercentOffMoreThanSeven {
            get {
                return ResourceManager.GetString("TenPercentOffMoreThanSeven", resourceCulture);
            }
        }
        internal static string TenPerDayRate {
            get {
                return ResourceManager.GetString("TenPerDayRate", resourceCulture);
            }
        }
        internal static string termsConditions {
            get {
                return ResourceManager.GetString("termsConditions", resourceCulture);
            }
        }
        internal static string TermsOfService {
            get {
                return ResourceManager.GetString("TermsOfService", resourceCulture);
            }
        }
        internal static string ThanksForYourPatronage {
            get {
                return ResourceManager.GetString("ThanksForYourPatronage", resourceCulture);
            }
        }
        internal static string ThanksSubmission {
            get {
                return ResourceManager.GetString("ThanksSubmission", resourceCulture);
            }
        }
        internal static string ThankYou {
            get {
                return ResourceManager.GetString("ThankYou", resourceCulture);
            }
        }
        internal static string ThankYouSeeYouAgain {
            get {
                return ResourceManager.GetString("ThankYouSeeYouAgain", resourceCulture);
            }
        }
        internal static string ThereIsCurrentlyNoRunner {
            get {
                return ResourceManager.GetString("ThereIsCurrentlyNoRunner", resourceCulture);
            }
        }
        internal static string TimeExtension {
            get {
                return ResourceManager.GetString("TimeExtension", resourceCulture);
            }
        }
        internal static string TimeExtensionDec {
            get {
                return ResourceManager.GetString("TimeExtensionDec", resourceCulture);
            }
        }
        internal static string TimeSlots {
            get {
                return ResourceManager.GetString("TimeSlots", resourceCulture);
            }
        }
        internal static string TnC {
            get {
                return ResourceManager.GetString("TnC", resourceCulture);
            }
        }
        internal static string TncApplied {
            get {
                return ResourceManager.GetString("TncApplied", resourceCulture);
            }
        }
        internal static string TncDesc {
            get {
                return ResourceManager.GetString("TncDesc", resourceCulture);
            }
        }
        internal static string tng {
            get {
                return ResourceManager.GetString("tng", resourceCulture);
            }
        }
        internal static string Topup {
            get {
                return ResourceManager.GetString("Topup", resourceCulture);
            }
        }
        internal static string TopupAmountMustGreaterThanZero {
            get {
                return ResourceManager.GetString("TopupAmountMustGreaterThanZero", resourceCulture);
            }
        }
        internal static string TopupSuccessful {
            get {
                return ResourceManager.GetString("TopupSuccessful", resourceCulture);
            }
        }
        internal static string TopupSuccessfully {
            get {
                return ResourceManager.GetString("TopupSuccessfully", resourceCulture);
            }
        }
        internal static string Total {
            get {
                return ResourceManager.GetString("Total", resourceCulture);
            }
        }
        internal static string TotalEarnings {
            get {
                return ResourceManager.GetString("TotalEarnings", resourceCulture);
            }
        }
        internal static string TotalGrossIncome {
            get {
                return ResourceManager.GetString("TotalGrossIncome", resourceCulture);
            }
        }
        internal static string TotalPaidAmount {
            get {
                return ResourceManager.GetString("TotalPaidAmount", resourceCulture);
            }
        }
        internal static string Tranmission {
            get {
                return ResourceManager.GetString("Tranmission", resourceCulture);
            }
        }
        internal static string TransactionDetails {
            get {
                return ResourceManager.GetString("TransactionDetails", resourceCulture);
            }
        }
        internal static string TransferTo {
            get {
                return ResourceManager.GetString("TransferTo", resourceCulture);
            }
        }
        internal static string TransmissionType {
            get {
                return ResourceManager.GetString("TransmissionType", resourceCulture);
            }
        }
        internal static string TravelFees {
            get {
                return ResourceManager.GetString("TravelFees", resourceCulture);
            }
        }
        internal static string TravelPackage {
            get {
                return ResourceManager.GetString("TravelPackage", resourceCulture);
            }
        }
        internal static string Trips {
            get {
                return ResourceManager.GetString("Trips", resourceCulture);
            }
        }
        internal static string TurnedOn {
            get {
                return ResourceManager.GetString("TurnedOn", resourceCulture);
            }
        }
        internal static string TwentyPercentOffMoreThanThirty {
            get {
                return ResourceManager.GetString("TwentyPercentOffMoreThanThirty", resourceCulture);
            }
        }
        internal static string TwentyPerDayRate {
            get {
                return ResourceManager.GetString("TwentyPerDayRate", resourceCulture);
            }
        }
        internal static string LorbeTraPocket {
            get {
                return ResourceManager.GetString("LorbeTraPocket", resourceCulture);
            }
        }
        internal static string LorbetraTagLine {
            get {
                return ResourceManager.GetString("LorbetraTagLine", resourceCulture);
            }
        }
        internal static string UnableGetDeviceLocation {
            get {
                return ResourceManager.GetString("UnableGetDeviceLocation", resourceCulture);
            }
        }
        internal static string Unknown {
            get {
                return ResourceManager.GetString("Unknown", resourceCulture);
            }
        }
        internal static string UnlistCar {
            get {
                return ResourceManager.GetString("UnlistCar", resourceCulture);
            }
        }
        internal static string Upcoming {
            get {
                return ResourceManager.GetString("Upcoming", resourceCulture);
            }
        }
        internal static string UpdateAvailableDays {
            get {
                return ResourceManager.GetString("UpdateAvailableDays", resourceCulture);
            }
        }
        internal static string UpdateBlockDays {
            get {
                return ResourceManager.GetString("UpdateBlockDays", resourceCulture);
            }
        }
        internal static string UpdateRequired {
            get {
                return ResourceManager.GetString("UpdateRequired", resourceCulture);
            }
        }
        internal static string UpgradeRequired {
            get {
                return ResourceManager.GetString("UpgradeRequired", resourceCulture);
            }
        }
        internal static string UploadAgainLicense {
            get {
                return ResourceManager.GetString("UploadAgainLicense", resourceCulture);
            }
        }
        internal static string UploadBankStatement {
            get {
                return ResourceManager.GetString("UploadBankStatement", resourceCulture);
            }
        }
        internal static string UploadBankStatementDesc {
            get {
                return ResourceManager.GetString("UploadBankStatementDesc", resourceCulture);
            }
        }
        internal static string UploadCarDocuments {
            get {
                return ResourceManager.GetString("UploadCarDocuments", resourceCulture);
            }
        }
        internal static string UploadDocRemark {
            get {
                return ResourceManager.GetString("UploadDocRemark", resourceCulture);
            }
        }
        internal static string UploadDocRemark1 {
            get {
                return ResourceManager.GetString("UploadDocRemark1", resourceCulture);
            }
        }
        internal static string UploadDocuments {
            get {
                return ResourceManager.GetString("UploadDocuments", resourceCulture);
            }
        }
        internal static string UploadedPhoto {
            get {
                return ResourceManager.GetString("UploadedPhoto", resourceCulture);
            }
        }
        internal static string UploadLicenseDocuments {
            get {
                return ResourceManager.GetString("UploadLicenseDocuments", resourceCulture);
            }
        }
        internal static string UploadPhotoProofMax5 {
            get {
                return ResourceManager.GetString("UploadPhotoProofMax5", resourceCulture);
            }
        }
        internal static string UploadPhotos {
            get {
                return ResourceManager.GetString("UploadPhotos", resourceCulture);
            }
        }
        internal static string UploadPicAndDetails {
            get {
                return ResourceManager.GetString("UploadPicAndDetails", resourceCulture);
            }
        }
        internal static string UploadPics {
            get {
                return ResourceManager.GetString("UploadPics", resourceCulture);
            }
        }
        internal static string UploadPicturesDetails {
            get {
                return ResourceManager.GetString("UploadPicturesDetails", resourceCulture);
            }
        }
        internal static string UploadReceiptPicture {
            get {
                return ResourceManager.GetString("UploadReceiptPicture", resourceCulture);
            }
        }
        internal static string UploadYourSelfie {
            get {
                return ResourceManager.GetString("UploadYourSelfie", resourceCulture);
            }
        }
        internal static string VehicleOwnStatus {
            get {
                return ResourceManager.GetString("VehicleOwnStatus", resourceCulture);
            }
        }
        internal static string VerificationCode {
            get {
                return ResourceManager.GetString("VerificationCode", resourceCulture);
            }
        }
        internal static string VerificationCodeDesc {
            get {
                return ResourceManager.GetString("VerificationCodeDesc", resourceCulture);
            }
        }
        internal static string Verified {
            get {
                return ResourceManager.GetString("Verified", resourceCulture);
            }
        }
        internal static string VerifyInformation {
            get {
                return ResourceManager.GetString("VerifyInformation", resourceCulture);
            }
        }
        internal static string VerifyNow {
            get {
                return ResourceManager.GetString("VerifyNow", resourceCulture);
            }
        }
        internal static string VerifyRule1 {
            get {
                return ResourceManager.GetString("VerifyRule1", resourceCulture);
            }
        }
        internal static string VerifyRule2 {
            get {
                return ResourceManager.GetString("VerifyRule2", resourceCulture);
            }
        }
        internal static string VerifyYourIdentity {
            get {
                return ResourceManager.GetString("VerifyYourIdentity", resourceCulture);
            }
        }
        internal static string ViewAll {
            get {
                return ResourceManager.GetString("ViewAll", resourceCulture);
            }
        }
        internal static string ViewAllFeatures {
            get {
                return ResourceManager.GetString("ViewAllFeatures", resourceCulture);
            }
        }
        internal static string ViewDeliveryDetails {
            get {
                return ResourceManager.GetString("ViewDeliveryDetails", resourceCulture);
            }
        }
        internal static string ViewEditProfile {
            get {
                return ResourceManager.GetString("ViewEditProfile", resourceCulture);
            }
        }
        internal static string ViewLessFeatures {
            get {
                return ResourceManager.GetString("ViewLessFeatures", resourceCulture);
            }
        }
        internal static string ViewMore {
            get {
                return ResourceManager.GetString("ViewMore", resourceCulture);
            }
        }
        internal static string VoucherRedeemSuccess {
            get {
                return ResourceManager.GetString("VoucherRedeemSuccess", resourceCulture);
            }
        }
        internal static string VouchersDiscounts {
            get {
                return ResourceManager.GetString("VouchersDiscounts", resourceCulture);
            }
        }
        internal static string WeProvideMileageFree {
            get {
                return ResourceManager.GetString("WeProvideMileageFree", resourceCulture);
            }
        }
        internal static string WhatsAppUs {
            get {
                return ResourceManager.GetString("WhatsAppUs", resourceCulture);
            }
        }
        internal static string WhatWeNeedToListCar {
            get {
                return ResourceManager.GetString("WhatWeNeedToListCar", resourceCulture);
            }
        }
        internal static string WhenNeedCarASAP {
            get {
                return ResourceManager.GetString("WhenNeedCarASAP", resourceCulture);
            }
        }
        internal static string WillNotifyOnceFoundRunner {
            get {
                return ResourceManager.GetString("WillNotifyOnceFoundRunner", resourceCulture);
            }
        }
        internal static string WindScreen {
            get {
                return ResourceManager.GetString("WindScreen", resourceCulture);
            }
        }
        internal static string Withdraw {
            get {
                return ResourceManager.GetString("Withdraw", resourceCulture);
            }
        }
        internal static string Withdrawal {
            get {
                return ResourceManager.GetString("Withdrawal", resourceCulture);
            }
        }
        internal static string YearCarWarranty {
            get {
                return ResourceManager.GetString("YearCarWarranty", resourceCulture);
            }
        }
        internal static string YearManufacture {
            get {
                return ResourceManager.GetString("YearManufacture", resourceCulture);
            }
        }
        internal static string YearOfManufactureEarlierThanIsNotAllowed {
            get {
                return ResourceManager.GetString("YearOfManufactureEarlierThanIsNotAllowed", resourceCulture);
            }
        }
        internal static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
        internal static string YouCarWillbeDelivered {
            get {
                return ResourceManager.GetString("YouCarWillbeDelivered", resourceCulture);
            }
        }
        internal static string YouCharge10 {
            get {
                return ResourceManager.GetString("YouCharge10", resourceCulture);
            }
        }
        internal static string YouEarn {
            get {
                return ResourceManager.GetString("YouEarn", resourceCulture);
            }
        }
        internal static string YouHaveSuccessfullyDropoffCar {
            get {
                return ResourceManager.GetString("YouHaveSuccessfullyDropoffCar", resourceCulture);
            }
        }
        internal static string YourBookingStarted {
            get {
                return ResourceManager.GetString("YourBookingStarted", resourceCulture);
            }
        }
        internal static string YourCarBeingRented {
            get {
                return ResourceManager.GetString("YourCarBeingRented", resourceCulture);
            }
        }
        internal static string YourCarDelivered {
            get {
                return ResourceManager.GetString("YourCarDelivered", resourceCulture);
            }
        }
        internal static string YourCarIsBeingDeliveredToYou {
            get {
                return ResourceManager.GetString("YourCarIsBeingDeliveredToYou", resourceCulture);
            }
        }
        internal static string YourRemarks {
            get {
                return ResourceManager.GetString("YourRemarks", resourceCulture);
            }
        }
        internal static string YouWillEarn {
            get {
                return ResourceManager.GetString("YouWillEarn", resourceCulture);
            }
        }
    }
}
