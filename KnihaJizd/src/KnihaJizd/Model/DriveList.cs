using System.Collections.Generic;
using System.Linq;

namespace KnihaJizd.Model
{
    //trida pro ulozeni jizd
    class DriveList
    {
        private Dictionary<int, Drive> driveDict;
        private List<DrivePoint> drivePointList;
        private List<OpenDrive> openDriveList;
        private List<int> carList;

        public Dictionary<int, Drive> DriveDict
        {
            get { return driveDict; }
            private set { driveDict = value; }
        }
        public List<DrivePoint> DrivePointList
        {
            get { return drivePointList; }
            private set { drivePointList = value; }
        }
        public List<OpenDrive> OpenDriveList
        {
            get { return openDriveList; }
            private set { openDriveList = value; }
        }
        public List<int> CarList
        {
            get { return carList; }
            private set { carList = value; }
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public DriveList()
        {
            DriveDict = new Dictionary<int, Drive>();
            DrivePointList = new List<DrivePoint>();
            OpenDriveList = new List<OpenDrive>();
            CarList = new List<int>();
        }

        /// <summary>
        /// Metoda prida jizdu
        /// </summary>
        /// <param name="driveId">ID jizdy pro pridani</param>
        /// <param name="drive">Objekt jizdy pro pridani</param>
        public void AddDrive(int driveId, Drive drive)
        {
            DriveDict.Add(driveId, drive);
        }


        /// <summary>
        /// Metoda vrati jizdu zadaneho vozu a s danym ID
        /// </summary>
        /// <param name="carId">ID vozu, kterehoj se jizda tyka</param>
        /// <param name="driveId">ID jizdy, kterou hledam</param>
        /// <returns>Metoda vrací objekt jizdy s daným ID</returns>
        public Drive GetDrive(int carId, int driveId)
        {
            //nemelo by se stat, ze bude mit 2 auta stejne ID jizdy, takze se nemusim ptat na carId
            return DriveDict[driveId];
        }

        /// <summary>
        /// Metoda vraci ID jizdy, ktera je ve stavu OPEN
        /// </summary>
        /// <param name="carId">ID Vozu, ktery hledam</param>
        /// <returns>Meotda vraci ID Jizdy</returns>
        public int GetDriveIdFromOpen(int carId)
        {
            foreach (OpenDrive drive in openDriveList)
            {
                if (drive.CarId == carId) return drive.DriveId;
            }
            return -1;
        }

        /// <summary>
        /// Metoda prida bod jizdy
        /// </summary>
        /// <param name="drivePoint">Bod jizdy pro pridani</param>
        public void AddDrivePoint(DrivePoint drivePoint)
        {
            DrivePointList.Add(drivePoint);
        }

        /// <summary>
        /// Metoda prida otevrenou jizdu
        /// </summary>
        /// <param name="openDrive">Otevřená jízda pro přidání</param>

        public void AddOpenDrive(OpenDrive openDrive)
        {
            OpenDriveList.Add(openDrive);
        }

        /// <summary>
        /// Metoda vrací poslední bod jizdy
        /// </summary>
        /// <param name="driveId">ID jizdy, kterou prohledávám</param>
        /// <returns>Metoda vrací poslední bod jízdy s daným ID jízdy</returns>
        public DrivePoint FindLastDrivePoint(int driveId)
        {
            for (int i = DrivePointList.Count - 1; i >= 0; i--)
            {
                if (DrivePointList[i].DriveId == driveId) return DrivePointList[i];
            }
            return null;
        }

        /// <summary>
        /// Metoda odebere otevřenou jízdu
        /// </summary>
        /// <param name="drive">Jízda pro odebrání</param>
        public void RemoveOpenDrive(Drive drive)
        {
            for (int i = 0; i < OpenDriveList.Count; i++)
            {
                if (OpenDriveList[i].CarId == drive.CarId)
                    if (OpenDriveList[i].DriveId == drive.DriveId)
                    {
                        OpenDriveList.RemoveAt(i);
                        return;
                    }
            }
        }

        /// <summary>
        /// Metoda zkontroluje, jestli je daný vůz právě ve stavu jízda
        /// </summary>
        /// <param name="carId">ID Vozu</param>
        public bool CheckOpenDrive(int carId)
        {
            foreach (OpenDrive drive in OpenDriveList)
            {
                if (drive.CarId == carId) return true;
            }
            return false;
        }

        /// <summary>
        /// Metoda odebírá jízdu
        /// </summary>
        /// <param name="driveId">ID odebírané jízdy</param>
        public void RemoveDrive(int driveId)
        {
            DriveDict.Remove(driveId);
            //s jizdou i jeji body, jinak by je prevzala dalsi jizda, ktera dostane stejne ID (GetNewDriveId)
            DrivePointList.RemoveAll(dp => dp.DriveId == driveId);
        }
        public int GetNewDriveId()
        {
            if (DriveDict.Count > 0) return DriveDict.Keys.Max() + 1;
            else return 0;
        }

        /// <summary>
        /// Metoda odebírá bod jízdy
        /// </summary>
        /// <param name="drivePointList">Bod jízdy pro odebrání</param>
        public void RemoveDrivePoints(List<DrivePoint> drivePointList)
        {
            foreach (DrivePoint dp in drivePointList)
            {
                DrivePointList.Remove(dp);
            }
        }
    }
}
