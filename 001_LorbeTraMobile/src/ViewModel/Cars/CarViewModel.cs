/*
 * Holds one car listing's response fields and derives display strings from them for a bound view.
 * Setters of the distance, rent status and enum-backed properties store the value in a private
 * field, then raise PropertyChanged for the dependent display property before the property itself,
 * so a bound view re-reads both. Each display getter maps an enum value to a fixed label and falls
 * back to "Others" or "Unknown" for any value it does not list. The remaining properties are plain
 * auto-properties that raise no notification, so a view sees a change to them only when the
 * binding reads them again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Cars.Enum;

namespace LorbeTra.Mobile.ViewModel.Cars
{
    /// <summary>
    /// Implements INotifyPropertyChanged so data binding can subscribe to PropertyChanged and
    /// refresh when a notifying setter runs.
    /// </summary>
    public class CarViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields for the notifying properties below; assigning a field directly would skip
        /// the notifications its property's setter raises.
        /// </summary>
        private double distance;
        private CarRentStatus carRentStatus;
        private CarBodyTypeEnum carBodyType;
        private WheelDriveTypeEnum carDriveTrainType;
        private InsuranceProvider insuranceProvider;
        private TransmissionEnum carTransmissionType;
        private FuelTypeEnum carFuelType;
        private SeaterTypeEnum carSeaterType;

        #region Response fields
        public int Id { get; set; }
        /// <summary>
        /// Both lists start empty rather than null, so code can add to them or enumerate them at
        /// once unless a caller assigns null.
        /// </summary>
        public List<CarImageViewModel> ImageUrlList { get; set; } = new List<CarImageViewModel>();
        public List<CarDocumentViewModel> DocumentUrlList { get; set; } = new List<CarDocumentViewModel>();

        public DateTime RoadTaxExpiredAt { get; set; }
        public DateTime InsuranceExpiredAt { get; set; }
        public double? CurrentMileage { get; set; }
        public decimal? RentalPrice { get; set; }
        public decimal SumInsured { get; set; }
        public string CoverImage { get; set; }
        public string FirstImageUrl { get; set; }
        public int ImageCount { get; set; }
        public int CarBrandId { get; set; }
        public string BrandName { get; set; }
        public string ModelName { get; set; }
        public string DisplayName { get; set; }
        public string CarNumberPlate { get; set; }
        public string OwnerName { get; set; }
        public string OwnerImageUrl { get; set; }
        public string Desc { get; set; }
        public string LocationAt { get; set; }
        public double CarLatitude { get; set; }
        public double CarLongitude { get; set; }
        /// <summary>
        /// Assigning Distance also notifies DisplayDistance, because that string is computed from
        /// Distance on every read and has no setter of its own.
        /// </summary>
        public double Distance
        {
            get { return distance; }
            set
            {
                distance = value;
                RaisePropertyChanged(nameof(DisplayDistance));
                RaisePropertyChanged(nameof(Distance));
            }
        }
        /// <summary>
        /// Values below 100 go through Utils.RoundUpDistance and get " km away" appended; 100 and
        /// above, including exactly 100 because the test is strict, give "&gt;99km away". For
        /// example, Distance 150 yields "&gt;99km away", while 12.3 yields RoundUpDistance(12.3)
        /// followed by " km away".
        /// </summary>
        public string DisplayDistance => Distance < 100 ? $"{Utils.RoundUpDistance(Distance)} km away" : ">99km away";

        public decimal FeeRate { get; set; }
        public decimal DayRate { get; set; }
        public bool IsSelfDeliverOptionEnabled { get; set; }
        public double Rating { get; set; }
        public List<ReviewViewModel> Reviews { get; set; } = new List<ReviewViewModel>();
        public int ReviewCount { get; set; }
        public double AccepteanceRate { get; set; }
        public bool IsFavorite { get; set; }
        public int TotalTrips { get; set; }
        public DateTime LastTripsDate { get; set; }
        public CarReviewStatus Status { get; set; }
        
        /// <summary>
        /// IsSuccessfulList depends only on this value, so the setter notifies it too; without
        /// that, a view bound to IsSuccessfulList would keep showing the old result.
        /// </summary>
        public CarRentStatus RentStatus 
        { 
            get 
            {
                return carRentStatus;
            } 
            set
            {
                carRentStatus = value;

                RaisePropertyChanged(nameof(IsSuccessfulList));
                RaisePropertyChanged(nameof(RentStatus));
 
            }
        }
        public string DisplayCarApprovalStatus { get; set; }
        public string DisplayApprovalDesc { get; set; }
        public int Year { get; set; }
        public bool IsEdit { get; set; }
        public bool IsOTPVerified { get; set; }
        public string RejectReason { get; set; }
        public bool IsNewListed { get; set; }
        public bool IsHourly { get; set; }
        public bool IsDaily { get; set; }
        public bool IsRushHourBooking { get; set; }
        /// <summary>
        /// Separate from CarTransmissionType and raises no notification; DisplayCarTransmissionType
        /// reads CarTransmissionType, so setting only this property does not change that label.
        /// </summary>
        public TransmissionEnum TransmissionEnum { get; set; }
        /// <summary>
        /// Read-only and recomputed on each get: true only when RentStatus is AvailableToRent,
        /// false for every other status.
        /// </summary>
        public bool IsSuccessfulList
        {
            get
            {
                if (RentStatus == CarRentStatus.AvailableToRent)
                    return true;

                else
                    return false;

              
            } 
        }
        /// <summary>
        /// Same pattern as the other enum properties: store the value, then notify the derived
        /// display string and the property itself.
        /// </summary>
        public CarBodyTypeEnum BodyType 
        { 
            get => carBodyType;
            set
            {
                carBodyType = value;

                RaisePropertyChanged(nameof(DisplayCarBodyType));
                RaisePropertyChanged(nameof(BodyType));

            }
        }
        /// <summary>
        /// Notifies DisplayCarDriveTrainType so the "4WD", "2WD" or "Others" label follows the new
        /// value.
        /// </summary>
        public WheelDriveTypeEnum CarDriveTrainType 
        {
            get => carDriveTrainType;
            set
            {
                carDriveTrainType = value;

                RaisePropertyChanged(nameof(DisplayCarDriveTrainType));
                RaisePropertyChanged(nameof(CarDriveTrainType));

            }
        }
        /// <summary>
        /// Notifies DisplayInsuranceProvideer, the label derived from this value, before
        /// InsuranceProvider itself.
        /// </summary>
        public InsuranceProvider InsuranceProvider 
        { 
            get => insuranceProvider;
            set
            {
                insuranceProvider = value;

                RaisePropertyChanged(nameof(DisplayInsuranceProvideer));
                RaisePropertyChanged(nameof(InsuranceProvider));

            }
        }
        /// <summary>
        /// Notifies DisplayCarTransmissionType, which is derived from this property and not from
        /// the TransmissionEnum property.
        /// </summary>
        public TransmissionEnum CarTransmissionType 
        { 
            get => carTransmissionType;
            set
            {
                carTransmissionType = value;
                RaisePropertyChanged(nameof(DisplayCarTransmissionType));
                RaisePropertyChanged(nameof(CarTransmissionType));

            }
        }
        public FuelTypeEnum CarFuelType 
        { 
            get => carFuelType;
            set
            {
                carFuelType = value;

                RaisePropertyChanged(nameof(DisplayCarFuelType));
                RaisePropertyChanged(nameof(CarFuelType));

            }
        }
        public SeaterTypeEnum CarSeaterType 
        { 
            get => carSeaterType;
            set
            {
                carSeaterType = value;

                RaisePropertyChanged(nameof(DisplayCarSeaterType));
                RaisePropertyChanged(nameof(CarSeaterType));

            }
        }
        /// <summary>
        /// Starts as an empty list; nothing in this class adds to it or reads it.
        /// </summary>
        public List<string> Specs { get; set; } = new List<string>();

        #endregion
        #region For display

        /// <summary>
        /// Raised only from RaisePropertyChanged, which only the notifying setters call.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The null-conditional call makes this a no-op when nothing has subscribed. Handlers run
        /// synchronously on whatever thread runs the setter.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Maps each InsuranceProvider member to a fixed label through a switch; any value without
        /// a case, including an integer cast to the enum that matches no member, returns "Unknown".
        /// The name is used as it stands in the notifying setter, so renaming it means changing
        /// that nameof as well.
        /// </summary>
        public string DisplayInsuranceProvideer
        {
            get
            {
                switch (InsuranceProvider)
                {
                    case InsuranceProvider.AIA:
                        return "AIA Malaysia";
                    case InsuranceProvider.AIG:
                        return "AIG Malaysia";
                    case InsuranceProvider.Affin:
                        return "AXA Affin Insurance Malaysia";
                    case InsuranceProvider.Allianz:
                        return "Allianz Malaysia";
                    case InsuranceProvider.AmGeneral:
                        return "AmGeneral Insurance";
                    case InsuranceProvider.Anika:
                        return "Anika Insurance Brokers";
                    case InsuranceProvider.BerjayaSompo:
                        return "Berjaya Sompo Insurance";
                    case InsuranceProvider.Chubb:
                        return "Chubb Insurance";
                    case InsuranceProvider.Etiqa:
                        return "Etiqa Malaysia";
                    case InsuranceProvider.GreatEastern:
                        return "Great Eastern";
                    case InsuranceProvider.HSBC:
                        return "HSBC";
                    case InsuranceProvider.HongLeong:
                        return "Hong Leong Assurance (HLA)";
                    case InsuranceProvider.Kurnia:
                        return "Kurnia Insurance";
                    case InsuranceProvider.Liberty:
                        return "Liberty Insurance Malaysia";
                    case InsuranceProvider.Lonpac:
                        return "Lonpac Insurance";
                    case InsuranceProvider.MPI:
                        return "MPI Generali";
                    case InsuranceProvider.MSIG:
                        return "MSIG Malaysia";
                    case InsuranceProvider.ThePacific:
                        return "The Pacific Insurance Berhad";
                    case InsuranceProvider.PacificAndOrient:
                        return "Pacific & Orient Insurance";
                    case InsuranceProvider.Progressive:
                        return "Progressive Insurance";
                    case InsuranceProvider.QBE:
                        return "QBE Insurance";
                    case InsuranceProvider.RHB:
                        return "RHB Insurance";
                    case InsuranceProvider.Takaful:
                        return "Takaful Malaysiaa";
                    case InsuranceProvider.TakafulIkhlas:
                        return "Takaful Ikhlas";
                    case InsuranceProvider.TokioMarine:
                        return "Tokio Marine";
                    case InsuranceProvider.Tune:
                        return "Tune Insurance";
                    case InsuranceProvider.Zurich:
                        return "Zurich Malaysia";
                    default:
                        return "Unknown";
                }
            }
        }
        /// <summary>
        /// Checks the seater value against four members in order and returns the first match, for
        /// example Seven_Plus_Seater gives "7+ seats"; every other value gives "Others".
        /// </summary>
        public string DisplayCarSeaterType
        {
            get
            {
                if (CarSeaterType == SeaterTypeEnum.Two_Seater)
                    return "2 seats";

                if (CarSeaterType == SeaterTypeEnum.Five_Seater)
                    return "5 seats";

                if (CarSeaterType == SeaterTypeEnum.Seven_Seater)
                    return "7 seats";

                if (CarSeaterType == SeaterTypeEnum.Seven_Plus_Seater)
                    return "7+ seats";

                return "Others";
            }
        }

        /// <summary>
        /// Only FourWheel and TwoWheel have labels; any other drive type gives "Others".
        /// </summary>
        public string DisplayCarDriveTrainType
        {
            get
            {
                if (CarDriveTrainType == WheelDriveTypeEnum.FourWheel)
                    return "4WD";

                if (CarDriveTrainType == WheelDriveTypeEnum.TwoWheel)
                    return "2WD";

                return "Others";
            }
        }

        /// <summary>
        /// RON95 and RON97 map to "Petrol 95" and "Petrol 97", DIESEL to "Diesel", and anything
        /// else to "Others".
        /// </summary>
        public string DisplayCarFuelType
        {
            get
            {
                if (CarFuelType == FuelTypeEnum.RON95)
                    return "Petrol 95";

                if (CarFuelType == FuelTypeEnum.RON97)
                    return "Petrol 97";

                if (CarFuelType == FuelTypeEnum.DIESEL)
                    return "Diesel";

                return "Others";
            }
        }

        /// <summary>
        /// Reads CarTransmissionType: Auto and Manual give matching labels, any other value gives
        /// "Others".
        /// </summary>
        public string DisplayCarTransmissionType
        {
            get
            {
                if (CarTransmissionType == TransmissionEnum.Auto)
                    return "Auto";

                if (CarTransmissionType == TransmissionEnum.Manual)
                    return "Manual";

                return "Others";
            }
        }

        /// <summary>
        /// Tests nine body types one after another and returns the label of the first match; for
        /// example PickupTruck gives "Pickup Truck" with a space. Any value outside those nine
        /// returns "Others".
        /// </summary>
        public string DisplayCarBodyType
        {
            get
            {
                if (BodyType == CarBodyTypeEnum.SUV)
                    return "SUV";

                if (BodyType == CarBodyTypeEnum.Sedan)
                    return "Sedan";

                if (BodyType == CarBodyTypeEnum.Hatchback)
                    return "Hatchback";

                if (BodyType == CarBodyTypeEnum.MPV)
                    return "MPV";

                if (BodyType == CarBodyTypeEnum.Coupe)
                    return "Coupe";

                if (BodyType == CarBodyTypeEnum.PickupTruck)
                    return "Pickup Truck";

                if (BodyType == CarBodyTypeEnum.Van)
                    return "Van";

                if (BodyType == CarBodyTypeEnum.Bus)
                    return "Bus";

                if (BodyType == CarBodyTypeEnum.Lorry)
                    return "Lorry";

                return "Others";
            }
        }
        #endregion
    }
}
