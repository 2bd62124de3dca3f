/*
 * Holds the program's fixed values as nested classes inside one static class. These are short
 * string or integer codes, their display texts, message templates with String.Format placeholders,
 * Oracle SQL templates, configuration and lookup keys, keyboard shortcuts and language ids.
 * Nothing here runs logic, and callers read members as Constant.Class.Member. Most members are
 * const, which the compiler copies into every calling assembly, so a changed value reaches callers
 * only when they are rebuilt. The rest are public static fields read at run time that any code can
 * reassign for every reader in the process, and AdminObject.MATKHAU alone comes from
 * configuration.
 */
using System;
using System.Linq;
using System.Web;
using System.Windows.Forms;

namespace Core.Common
{
    /// <summary>
    /// Because Constant is static it can't be instantiated. Its nested classes are not static, so
    /// any of them can be instantiated, although every field they declare is static or const and an
    /// instance carries no data. The same member name often has a different value in different
    /// nested classes, so always qualify it by class.
    /// </summary>
    public static class Constant
    {
        /// <summary>
        /// These four codes are static string fields, not const. They can't be used as switch case
        /// labels or attribute arguments, and an assignment anywhere, such as APPROVE_STATE.Duyet =
        /// "x", changes the value that every later reader sees. Comparisons are plain string
        /// comparisons, so "1" and "01" don't match.
        /// </summary>
        public class APPROVE_STATE
        {
            /// <summary>
            /// This explicit constructor only allows instances to be created. An instance exposes
            /// nothing, since every field here is static.
            /// </summary>
            public APPROVE_STATE() { }
            public static string Duyet = "1";
            public static string ChuaDuyet = "0";
            public static string ChoDuyet = "2";
            public static string HoanTra = "3";
        }
        /// <summary>
        /// ToaKe is const, but ThuongQui and BuTuTruc are static fields. Only ToaKe can therefore
        /// appear in a switch case label. ToaKe's "0" equals LoaiCapThuoc.KeToa, while
        /// PrescriptionType.KeToa is "1", so these names don't carry across classes.
        /// </summary>
        public class RequireType
        {
            public const string ToaKe = "0";
            public RequireType() { }
            public static string ThuongQui = "1";
            public static string BuTuTruc = "2";
        }
        /// <summary>
        /// Codes "0" to "2" are declared in the same order as the three lowercase unit texts
        /// (NamTuoi with NamTuoiVie, and so on). Nothing in the type links a code to its text, so
        /// converting one to the other needs an explicit comparison or mapping by the caller.
        /// </summary>
        public class AgeType
        {
            public const string NamTuoi = "0";
            public const string ThangTuoi = "1";
            public const string NgayTuoi = "2";
            public const string NamTuoiVie = "năm";
            public const string ThangTuoiView = "tháng";
            public const string NgayTuoiView = "ngày";           
        }
        /// <summary>
        /// Codes are two-digit, zero-padded strings and must be compared exactly as written: "01"
        /// does not equal "1". String ordering matches numeric ordering here only because every
        /// value has the same width. Values run "00" to "30", then "36" and "37". Many members
        /// share a name with a sibling nested class, such as Area, Sex, Priority, Reason and
        /// AgeType. Inside this class the simple name resolves to the constant, so reaching the
        /// class from here needs Constant.Sex.
        /// </summary>
        public class ApDomianType
        {
            public const string AllType = "00";
            public const string Status = "01";
            public const string Area = "02";
            public const string Department = "03";
            public const string Nationality = "04";                        
            public const string PatientRef = "05";
            public const string Reason = "06";
            public const string SpecialtyRef = "07";
            public const string StaffRef = "08";
            public const string TariffPlanRef = "09";
            public const string WareHouse = "10";
            public const string IsInternal = "11";
            public const string IsDefault = "12";
            public const string IcdType = "13";
            public const string IsHie = "14";
            public const string ServiceType = "15";
            public const string Sex = "16";
            public const string Priority = "17";
            public const string TreatmentType = "18";
            public const string Direction = "19";
            public const string Department_ClassNo = "20";
            public const string Beneficiary_GroupCode = "21";
            public const string Treatment_HieType = "22";
            public const string Letter = "23";
            public const string AgeType = "24";
            public const string CategoryType = "25";
            public const string TreatMent_Status = "26";
            public const string OrderService_Status = "27";
            public const string TaiBien ="28";
            public const string BienChung = "29";
            public const string GiaiPhau = "30";
            public const string IntroducePlace = "36";
            public const string TreatmentServiceIcd_Type = "37";

        }
        public class Area
        {
            public const string City = "0";
            public const string State = "1";
            public const string County = "2";            
        }
        /// <summary>
        /// BienChung declares only a constructor, so it holds no values. ApDomianType.BienChung
        /// ("29") is a separate string constant that happens to share the name.
        /// </summary>
        public class BienChung
        {
            public BienChung() { }
        }
        /// <summary>
        /// These are static string fields "1" to "7" with no gaps. KhamBenh is "1" here, but
        /// TreatmentType.KhamBenh is "0", so an unqualified name says nothing about the value.
        /// </summary>
        public class CATEGORY_TYPE
        {
            public CATEGORY_TYPE() { }
            public static string KhamBenh = "1";
            public static string XetNghiem = "2";
            public static string PhauThuat = "3";
            public static string ThuThuat = "4";
            public static string ChuanDoan = "5";
            public static string ThamDoChucNang = "6";
            public static string GiuongBenh = "7";
            
        }
        /// <summary>
        /// Thu "1" and KhongThu "0" reuse the same pair of values as IMP_STATE, PaymentStatus and
        /// IsHie. A bare "1" therefore does not tell which of these classes it came from.
        /// </summary>
        public class CHARGE_TYPE
        {
            public CHARGE_TYPE() { }
            public static string Thu = "1";
            public static string KhongThu = "0";
        }
        /// <summary>
        /// The codes start at "1", unlike classes such as Reason or TreatmentType that start at
        /// "0". A "0" stored against this class matches none of its members.
        /// </summary>
        public class CacLoaiXuatDuoc
        {
            public const string XuatBan = "1";
            public const string XuatNoiBo = "2";
            public const string XuatThanhLy = "3";
            public const string HoanTraNoiBo = "4";
        }
        /// <summary>
        /// These are SQL comparison tokens as written in a WHERE clause. BT (BETWEEN) takes two
        /// bounds joined by AND, and IN takes a parenthesized list, so neither fits the
        /// single-operand pattern of EQ or GT. LIKE matches with the SQL wildcards % and _. NOT_EQ
        /// uses the standard &lt;&gt; form.
        /// </summary>
        public class CompareOperator
        {
            public const String BT = "BETWEEN";
            public const String EQ = "=";
            public const String GT = ">";
            public const String GT_OR_EQ = ">=";
            public const String IN = "IN";
            public const String LIKE = "LIKE";
            public const String LT = "<";
            public const String LT_OR_EQ = "<=";
            public const String NOT_EQ = "<>";             
        }
        /// <summary>
        /// Single-digit string codes "0" to "2". Area uses the same three values for different
        /// members, so the two classes must not be mixed.
        /// </summary>
        public class DEPARTMENT_TYPE
        {
            public const string Vien = "0";
            public const string Khoa = "1";
            public const string Phong = "2";        
        }        
        /// <summary>
        /// GiaiPhau declares only a constructor and no values. ApDomianType.GiaiPhau ("30") is a
        /// separate constant of the same name.
        /// </summary>
        public class GiaiPhau
        {
            public GiaiPhau() { }
        }
        /// <summary>
        /// The three codes are distinct strings, not bit flags. "3" is its own value and is not
        /// formed by combining "1" and "2".
        /// </summary>
        public class HoanTatThuoc
        {
            public const string HoanTat = "1";
            public const string TaoMoi = "2";
            public const string TaoMoiVaHoanTat = "3";
        }
        /// <summary>
        /// ChuyenVien is "3" and ChuyenKhoa is "4" here, while TreatMentStatus uses "5" and "3" for
        /// members with the same names. A value can't be passed from one class to the other
        /// unchanged.
        /// </summary>
        public class HuongDieuTri
        {
            public const string ChoVe = "0";
            public const string DieuTriNgoaiTru = "1";
            public const string DieuTriNoiTru = "2";
            public const string ChuyenVien = "3";
            public const string ChuyenKhoa = "4";
        }
        /// <summary>
        /// Static string fields, so they can be reassigned at run time. Nhap "1" and ChuaNhap "0"
        /// share their values with CHARGE_TYPE and PaymentStatus.
        /// </summary>
        public class IMP_STATE
        {
            public IMP_STATE() { }
            public static string Nhap = "1";
            public static string ChuaNhap = "0";
        }
        /// <summary>
        /// Chinh is "1" and Phu is "0". This is the reverse of declaration-order numbering, so
        /// don't assume the first member is "0".
        /// </summary>
        public class IcdType
        {
            public const string Chinh = "1";
            public const string Phu = "0";
        }
        public class IsDefault
        {
            public const string NotDefault = "0";
            public const string Default = "1";            
        }
        /// <summary>
        /// The codes are const "1" and "0". The two view texts end differently: ApDungBaoHiemView
        /// ends with a colon and no space, while KhongApDungBaoHiemView ends with a colon and then
        /// a space. Text appended directly after each therefore lays out differently.
        /// </summary>
        public class IsHie
        {
            public const string ApDungBaoHiem = "1";
            public const string KhongApDungBaoHiem = "0";
            public const string ApDungBaoHiemView = "8.1.Trong danh mục BHYT :";
            public const string KhongApDungBaoHiemView = "Ngoài danh mục BHYT : ";            
        }
        public class IsInternal
        {
            public const string Public = "0";
            public const string Private = "1";
        }
        /// <summary>
        /// Both members are public static string fields rather than const. They are read when used,
        /// can be reassigned by any code, and can't serve as case labels.
        /// </summary>
        public class KhongXacDinh
        {
            public KhongXacDinh() { }
            public static string StringText = "Unit_Undefine";
            public static string Value = "2612198926121989";
        }
        /// <summary>
        /// KeToa is "0" here and in RequireType.ToaKe, but PrescriptionType.KeToa is "1". Check
        /// which class a stored value came from before comparing.
        /// </summary>
        public class LoaiCapThuoc
        {
            public const string KeToa = "0";        
            public const string ToaCap = "1";
            public const string TuTruc = "2";
        }
        /// <summary>
        /// The members are not declared in numeric order: HoaChat is "2" and VatTuYTe is "1".
        /// Together the five codes cover "1" to "5" with no gaps.
        /// </summary>
        public class LoaiThuoc
        {
            public const string HoaChat = "2";
            public const string VatTuYTe = "1";
            public const string ThuocThuong = "3";
            public const string ThuocGayNghien = "4";
            public const string ThuocHuongThan = "5";
        }     
        public class Nationality
        {
            public const string Country = "0";
            public const string National = "1";
        }
        /// <summary>
        /// Codes and view texts are all const, so both can be used in switch labels. The codes "0"
        /// to "3" follow declaration order, with Huy as "0", and each code's text is declared four
        /// lines below it in the same order.
        /// </summary>
        public class OrderServiceStatus
        {
            public const string Huy = "0";        
            public const string Cho = "1";
            public const string DangThucHien = "2";
            public const string DaThucHien = "3";
            public const string HuyView = "Hủy";
            public const string ChoView = "Chờ";
            public const string DangThucHienView = "Đang thực hiện";
            public const string DaThucHienView = "Đã thực hiện";
        }
        public class PatientType
        {
            public const string KhongBH = "0";
            public const string BaoHiem = "1";
        }
        /// <summary>
        /// ChuaThanhToan is "0" and ThanhToan is "1", the same values as CHARGE_TYPE.KhongThu and
        /// Thu.
        /// </summary>
        public class PaymentStatus
        {
            public const string ChuaThanhToan = "0";
            public const string ThanhToan = "1";
          
        }
        /// <summary>
        /// Every field is static and mutable, including the display texts. ConTrongKho is "1" and
        /// HetTrongKho is "0", the reverse of the declaration order.
        /// </summary>
        public class PharmacyWarehouseStatus
        {
            public PharmacyWarehouseStatus() { }
            public static string ConTrongKho = "1";
            public static string ConTrongKhoView = "Còn trong kho";
            public static string HetTrongKho = "0";
            public static string HetTrongKhoView = "Hết trong kho";
        }
        /// <summary>
        /// Huy is "0", as it is in OrderServiceStatus and TreatMentStatus, but codes "1" to "4"
        /// name different states in each of those classes. A shared number does not mean a shared
        /// state.
        /// </summary>
        public class PrepareStatus
        {
            public const string Huy = "0";        
            public const string HoanTat = "1";
            public const string Moi = "2";
            public const string ChoDuyet = "3";
            public const string ChoHoanTat = "4";
        }
        /// <summary>
        /// Static string codes "1" to "4". KeToa here ("1") differs from LoaiCapThuoc.KeToa ("0").
        /// </summary>
        public class PrescriptionType
        {
            public PrescriptionType() { }
            public static string KeToa = "1";
            public static string PhieuChamSoc = "2";
            public static string Ylenh = "3";            
            public static string TruyenMau = "4";
        }
        /// <summary>
        /// Unlike most code classes here, these are int constants, so comparing them with a string
        /// code needs a conversion. KhongUuTien is 9, above the 0 and 1 used by the other members,
        /// so an ascending sort by this value puts it last.
        /// </summary>
        public class Priority
        {
            public const int KhongUuTien = 9;
            public const int UuTien1 = 0;
            public const int UuTien2 = 1;
            public const int UuTien3 = 1;            
        }
        /// <summary>
        /// String codes "0" to "5" with no gaps. ApDomianType.Reason ("06") is a different constant
        /// with the same name.
        /// </summary>
        public class Reason
        {
            public const string LyDoKhamBenh = "0";
            public const string LyDoNhapVien = "1";
            public const string LyDoChuyenVien = "2";            
            public const string LyDoNhapKhac = "3";
            public const string LyDoTraThuoc = "4";
            public const string LyDoXuatThuoc = "5";
        }
        /// <summary>
        /// A dotted name held as one string. If it is passed to ResourceManager as a base name, it
        /// must match the embedded resource's full name exactly, without the .resources extension,
        /// or lookups throw MissingManifestResourceException.
        /// </summary>
        public class ResourceFile
        {
            public const string MessagesResource = "eHMS.Services.Server.ResourcesText.MessageResource";           
        }
        /// <summary>
        /// A colon followed by one space, so the text joined after it needs no leading space of its
        /// own.
        /// </summary>
        public class Separator
        {
            public const string SeparatorMessage = ": ";            
        }
        public class ServiceType
        {
            public const string DvThuong = "0";
            public const string DvKyThuatCao = "1";
            public const string DvBHYTKhongTT = "2";            
        }
        /// <summary>
        /// Nu "0" and Nam "1" are const, while NamView and NuView are static fields. The codes put
        /// Nu first, but the view fields are declared with Nam first, so pair them by name, not by
        /// position.
        /// </summary>
        public class Sex
        {
            public const string Nu = "0";
            public const string Nam = "1";
            public static string NamView = "Nam";
            public static string NuView = "Nữ";
        }
        public class Specialty
        {
            public const string KhongCanDaiDien = "0";
            public const string CanNguoiDaiDien = "1";
        }        
        public class Staff_TYPE
        {
            public const string BacSi = "0";
            public const string YTa = "1";
            public const string HoLy = "2";
            public const string NhanVien = "3";
        }
        /// <summary>
        /// Deactivate "0" and Activate "1" hold the same values as TrangThai.KhongHoatDong and
        /// TrangThai.HoatDong.
        /// </summary>
        public class Status
        {
            public const string Deactivate = "0";
            public const string Activate = "1";
        }
        public class TaiBien
        {
            public TaiBien() { }
        }
        public class TariffPlanType
        {
            public const string Duoc = "0";
            public const string DichVu = "1";
            public const string PhauThuatThuThuat = "2";
        }
        /// <summary>
        /// Seven codes, "0" to "6", with no gaps. Member names overlap with HuongDieuTri but the
        /// values don't, for example ChuyenKhoa is "3" here and "4" there.
        /// </summary>
        public class TreatMentStatus
        {
            public const string Huy = "0";
            public const string ChoNhapKhoa = "1";
            public const string DangDieuTri = "2";
            public const string ChuyenKhoa = "3";
            public const string RaVien = "4";
            public const string ChuyenVien = "5";
            public const string ChoThanhToan = "6";
        }
        public class TreatmentAdvanceType
        {
            public const string TamUng = "0";
            public const string HoanUng = "1";
        }
        /// <summary>
        /// KhamBenh is "0" here but "1" in CATEGORY_TYPE. The four codes "0" to "3" follow
        /// declaration order.
        /// </summary>
        public class TreatmentType
        {
            public const string KhamBenh = "0";
            public const string CapCuu = "1";
            public const string NgoaiTru = "2";
            public const string NoiTru = "3";
        }
        /// <summary>
        /// Typed Int64, unlike the other numeric codes, which are int. An int compared with these
        /// is widened to long, but storing one in an int variable needs an explicit cast.
        /// </summary>
        public class TuyenKB
        {
            public const Int64 DungTuyen = 1;
            public const Int64 TraiTuyen = 2;
            public const Int64 VuotTuyen = 3;
        }
        /// <summary>
        /// Static string fields pairing "0" and "1" with their display texts. All four can be
        /// reassigned at run time.
        /// </summary>
        public class TypeAllergicRecord
        {
            public TypeAllergicRecord() { }
            public static string Thuoc = "0";
            public static string ThuocView = "Thuốc";
            public static string DiNguyen = "1";
            public static string DiNguyenView = "Dị nguyên";
        }
        public class WareHouse
        {
            public const string KhoDuoc = "0";
            public const string KhoVatTuTieuHao = "1";
        }
        /// <summary>
        /// MATKHAU is static readonly. It is read from AppSettings once, when the class is
        /// initialized, no later than the first read of MATKHAU, and edits to configuration after
        /// that are not seen until the process restarts. If the key is absent, the AppSettings
        /// indexer returns null. Reading the const members does not trigger this initialization,
        /// since their values are compiled into the caller.
        /// </summary>
        public class AdminObject
        {
            // Kept out of the source: appSettings "AdminPassword" in Web.config.
            public static readonly string MATKHAU = System.Configuration.ConfigurationManager.AppSettings["AdminPassword"];
            public const string TENDANGNHAP = "Administrator";
            /// <summary>
            /// Same text as NVTL.ADMINISTRATOR. The two are separate constants, so changing one
            /// does not change the other.
            /// </summary>
            public const string TENDAYDU = "Quản trị hệ thống";
        }
        public class Caption
        {
            /// <summary>
            /// Two placeholders joined by a dot. String.Format needs at least two arguments, or it
            /// throws FormatException.
            /// </summary>
            public const string CAPTION_EHMS = "eHMS {0}.{1}";
            public const string CLOSED_APPLICATION = "Bạn có chắc chắn muốn đóng ứng dụng ?";
            public const string CONFIRM = "Xác nhận";
            public const string ERROR = "Lỗi";
            public const string INFORMATION = "Thông báo";
            public const string LOG_OUT = "Bạn có chắc chắn đăng xuất hệ thống ?";

            /// <summary>
            /// Each session key's value equals its own field name. Renaming a field leaves the
            /// stored key unchanged only if its value is left as is.
            /// </summary>
            public const string SESSION = "SESSION";
            public const string SESSION_IMAGE = "SESSION_IMAGE";
            public const string SESSION_TRANGTHAI = "SESSION_TRANGTHAI";
            public const string SESSION_KHOAPHONG = "SESSION_KHOAPHONG";
        }
        /// <summary>
        /// Every value here spells its own field name. Lookups match on the value, so a field can
        /// be renamed, but changing a value changes the key being searched for.
        /// </summary>
        public class CauHinh
        {
            #region CauHinhRef
            public const string BACSYDIEUTRI = "BACSYDIEUTRI";
            public const string GIAMDOC = "GIAMDOC";
            public const string GIUONGDIEUTRI = "GIUONGDIEUTRI";
            public const string HOLY = "HOLY";
            public const string INKOCANHOI = "INKOCANHOI";
            public const string LOAIKHAMBENH = "LOAIKHAMBENH";
            public const string LOAIPHAUTHUAT = "LOAIPHAUTHUAT";
            public const string LOAIXETNGHIEM = "LOAIXETNGHIEM";
            public const string LUUNHATKY = "LUUNHATKY";
            public const string LOAIDICHTRUYEN = "LOAIDICHTRUYEN";
            public const string LOAITRUYENMAU = "LOAITRUYENMAU";
            public const string LOAIXQUANG = "LOAIXQUANG";
            public const string LOAIDICHVU = "LOAIDICHVU";
            public const string MABENHVIEN = "MABENHVIEN";
            public const string MAPHANHE = "MAPHANHE";
            public const string NGUONGCANHBAO = "NGUONGCANHBAO";
            public const string NHOMKHAMBENH = "NHOMKHAMBENH";
            public const string TRUONGKHOA = "TRUONGKHOA";
            public const string THUOC = "THUOC";
            public const string VATTU = "VATTU";
            public const string PPQLDUOC = "PPQLDUOC";
            public const string THOIGIAN_LUUTINNHAN = "THOIGIAN_LUUTINNHAN";
            public const string SOLUONG_LUUTINNHAN = "SOLUONG_LUUTINNHAN";
            #endregion
        }
        /// <summary>
        /// SqlSever is a composite format string. String.Format puts {0} after data source, {1}
        /// after user id and {2} after password, giving key=value pairs separated by semicolons.
        /// The other three members are plain messages with no placeholders.
        /// </summary>
        public class ConnectionString
        {
             public const string Fail = "Kết nối với cơ sở dữ liệu thất bại";
             public const string SqlSever = "data source={0};user id={1};password={2}";
             public const string Require = "Liên kết với cơ sở dữ liệu chưa đúng, vui lòng kiểm tra lại thông tin";
             public const string Susscess = "Kết nối với cơ sở dữ liệu thành công";       
        }
        /// <summary>
        /// A code and name pair whose code uses the same Dv prefix as the codes in DonViTinhTG.
        /// </summary>
        public class DonViTinh
        {
            public const string MaDVTKXD = "DvKXD";
            public const string TenDVTKXD = "Không xác định";
        }
        /// <summary>
        /// Six units, each a Ma code with a Dv prefix and a Ten display text. Each pair is linked
        /// only by the shared suffix in the field names.
        /// </summary>
        public class DonViTinhTG
        {          
            public const string MaDVTGio =  "DvGio";
            public const string TenDVTGio = "Giờ";
            public const string MaDVTPhut = "DvPhut";
            public const string TenDVTPhut = "Phút";
            public const string MaDVTGiay = "DvGiay";
            public const string TenDVTGiay = "Giây";
            public const string MaDVTNgay = "DvNgay";
            public const string TenDVTNgay = "Ngày";
            public const string MaDVTThang = "DvThang";
            public const string TenDVTThang = "Tháng";
            public const string MaDVTNam = "DvNam";
            public const string TenDVTNam = "Năm";      
        }
        public class DateTimeDefault
        {
            /// <summary>
            /// A .NET custom format with the day first, then the month, each without a leading
            /// zero, then a four-digit year. The / is replaced by the current culture's date
            /// separator, so the output depends on culture unless an invariant culture is passed.
            /// Parsing with it also expects the day first, unlike the month-first masks in
            /// QueryOracle.
            /// </summary>
            public const string DateTimeFormart = "d/M/yyyy";
        }
        /// <summary>
        /// Most texts are lowercase, so they fit mid-sentence into templates such as
        /// Require.REQUIRE_INPUT. Capitalized ones such as BIENLAI, DONGIA and TAIKHOAN keep their
        /// capital wherever they are inserted.
        /// </summary>
        public class DanhSachTen
        {
            public const string BANGGIA = "bảng giá";
            public const string BIENLAI = "Biên lai";
            public const string BIENLAICT = "Biên lai chi tiết";
            public const string CHUCDANH = "chức danh";
            public const string CHUCNANG = "chức năng";
            public const string CHUCVU = "chức vụ";
            public const string CHUNGTUMUAHANG = "chứng từ mua hàng";
            public const string CHUNGTUNHAPHANG = "chứng từ nhập xuất hàng";
            public const string CHUNGTUTRAHANG = "chứng từ xuất trả hàng";
            public const string DANTOC = "dân tộc";
            public const string DICHVU = "dịch vụ";
            public const string DICHVUGIA = "giá dịch vụ";
            public const string DOITUONG = "đối tượng";
            public const string DOITUONGCRM = "đối tượng CRM";
            public const string DONVITINH = "đơn vị tính";
            public const string DVCD = "đơn vị chuyển đổi";
            public const string DUOCNGAYDUDAUKY = "Ngày dư đầu kỳ";
            public const string DUOCTTDUDAUKY = "Thông tin dư đầu kỳ";
            public const string DONVIGOC = "Đơn vị gốc";
            public const string DONGIA = "Đơn giá";
            public const string DONGIAHOTRO = "Đơn giá hỗ trợ";
            public const string DINHLUONG = "định lượng";
            public const string FORM = "form";
            public const string HANGSX = "hãng sản xuất";
            public const string HUONGGIAIQUYET = "hướng giải quyết";
            public const string HAIVITRI = "2 vị trí";
            public const string KHONGUON = "kho nguồn";
            public const string KHOLUU = "kho lưu";
            public const string KHUVUC = "khu vực";
            public const string KHACHHANG = "khách hàng";
            public const string LOAIDV = "loại dịch vụ";           
            public const string LOAIKHACHHANG = "loại khách hàng";
            public const string LOAILYDO = "loại lý do";
            public const string LOAIVITRI = "loại vị trí bán hàng";
            public const string LYDO = "lý do";
            public const string MAY = "máy";
            /// <summary>
            /// Shares its name with AdminObject.MATKHAU but holds a fixed display label, not the
            /// configured value. Qualify it by class.
            /// </summary>
            public const string MATKHAU = "Mật khẩu";
            public const string MATKHAUHIENTAI = "Mật khẩu hiện tại";
            public const string MATKHAUMOI = "Mật khẩu mới";
            public const string MATKHAUXACNHAN = "Xác nhận mật khẩu";
            public const string NAMSINH = "năm sinh";
            public const string NHOMVITRI = "nhóm vị trí bán hàng";
            public const string NGHENGHIEP = "nghề nghiệp";
            public const string NGONNGU = "ngôn ngữ";
            public const string NGUOIDUNG = "người dùng";
            public const string NHANVIEN = "nhân viên";
            public const string NHATKY = "nhật ký hệ thống";
            public const string NHOMDUOC = "nhóm dược";
            public const string NHOMDV = "nhóm dịch vụ";
            public const string NHOMNGUOIDUNG = "nhóm người dùng";
            public const string NGUOITHAN = "người thân";
            public const string Order = "Order";
            public const string OrderHuy = "Phiếu hủy Order";
            public const string PHANHE = "phân hệ";
            public const string PHANHEFORM = "phân hệ form";
            public const string PHANTRAM = "phần trăm bảo hiểm";
            public const string PHONG = "phòng làm việc";
            public const string PHIEUNHAPKHO = "phiếu nhập kho";
            public const string PHIEUNHAPLAIKHO = "phiếu nhập lại kho";
            public const string PHIEUXUATKHO = "phiếu xuất kho";
            public const string PHIEUXUATCHUYENKHO = "phiếu xuất chuyển kho";
            public const string PHIEUXUATTRA = "phiếu xuất trả";
            public const string PHIEUXUATSUDUNG = "phiếu xuất sử dụng";
            public const string PHIEUXUATTIEUHAO = "phiếu xuất tiêu hao";
            public const string PHIEUXUATKHAC = "phiếu xuất khác";
            public const string PHIEUXUATBANLE = "phiếu xuất bán lẻ";
            public const string PHIEUTHANHTOAN = "Phiếu thanh toán";
            public const string QUANHE = "quan hệ";
            public const string QUANHUYEN = "quận huyện";
            public const string QUOCGIA = "quốc gia";
            public const string QUOCTICH = "quốc tịch";
            public const string SOTIENTHU = "số tiền thu";
            public const string SOLUONG = "số lượng";
            public const string SOLUONGCU = "số lượng cũ";
            public const string SOLUONGMOI = "số lượng mới";
            public const string SOKHAM = "số khám";
            public const string SOKHAMBENH = "số khám bệnh";
            public const string SOPHANTRAMBHYT = "% BHYT";
            public const string SUKIEN = "sự kiện";
            public const string TIEUCHI = "tiêu chí";
            public const string TIMKIEM = "tìm kiếm";
            public const string TAIKHOAN = "Tài khoản";
            public const string TENBACSY = "bác sỹ";
            public const string TIEPNHAN = "tiếp nhận";
            public const string TINHTHANH = "tỉnh thành";
            public const string THETINDUNG = "thẻ tín dụng";
            public const string TUNGAY = "từ ngày";
            public const string DENNGAY = "đến ngày";
            public const string VITRI = "Vị trí";
            public const string XAPHUONG = "xã phường";
        }
        /// <summary>
        /// Most values repeat the field name. NXKHOCT and NXKHO are exceptions whose values are
        /// longer words, so a search for the field name won't find the stored key.
        /// </summary>
        public class DanhSachSoMax
        {
            public const string BIENLAI = "BIENLAI";
            public const string BIENLAICHITIET = "BIENLAICHITIET";
            public const string LOAIVITRI = "LOAIVITRI";
            public const string NHOMVITRI = "NHOMVITRI";
            public const string VITRI = "VITRI";
            public const string LOAIDICHVU = "LOAIDICHVU";
            public const string NHOMDICHVU = "NHOMDICHVU";
            public const string DICHVU = "DICHVU";
            public const string DONVITINH = "DONVITINH";
            public const string DONVITIENTE = "DONVITIENTE";
            public const string LOAIKHACHHANG = "LOAIKHACHHANG";
            public const string NHOMKHACHHANG = "NHOMKHACHHANG";
            public const string KHACHHANG = "KHACHHANG";
            public const string DICHVUNOITHUCHIEN = "DICHVUNOITHUCHIEN";
            public const string KHACHHANGCHIETKHAU = "KHACHHANGCHIETKHAU";
            public const string SOPHIEUTHANHTOAN = "SOPHIEUTHANHTOAN";

            public const string NXKHOCT = "NHAPXUATKHOCHITIET";
            public const string NXKHO = "NHAPXUATKHO";
            public const string KHOHANG = "KHOHANG";

            public const string DINHLUONG = "DINHLUONG";
            public const string DINHLUONGDETAIL = "DINHLUONGDETAIL";
        }
        public class GenIdLength
        {
            public const int DATE = 2;
            public const int ID = 3;
        }
        /// <summary>
        /// Lowercase phrases like those in DanhSachTen, so they read naturally when inserted
        /// mid-sentence.
        /// </summary>
        public class HanhDong
        {
            public const string ChuyenMay = "chuyển máy";
            public const string CoDichVu = "có dịch vụ";
            public const string ChuyenViTri = "chuyển vị trí";
            public const string ThanhToan = "thanh toán";
            public const string GopViTri = "gộp vị trí";
        }
        public class KieuDv
        {
            public const int DvThuong = 1;
            public const int DvTheoThoiGian = 2;
        }
        public class KieuDonViTienTe
        {
            public const int DonViGoc = 1;
            public const int DonViThuong = 2;
        }
        /// <summary>
        /// TatCa is 0 and is kept apart from the three kinds 1, 2 and 3. Each int is followed
        /// directly by its matching ...View text.
        /// </summary>
        public class KieuViTri
        {
            public const int TatCa = 0;
            public const string TatCaView = "Tất cả";
            public const int ViTriBanHang = 1;
            public const string ViTriBanHangView = "Vị trí bán hàng";
            public const int ViTriThucHien = 2;
            public const string ViTriThucHienView = "Vị trí thực hiện";
            public const int ViTriLuuTru = 3;
            public const string ViTriLuuTruView = "Kho lưu";
        }
        /// <summary>
        /// NHAPKHO 1 and XUATKHO 2 equal LoaiNguonNx.Nhap and Xuat. LoaiNguonNx adds Kho as 3.
        /// </summary>
        public class LoaiNhapXuat
        {
            public const int NHAPKHO = 1;
            public const int XUATKHO = 2;
        }
        /// <summary>
        /// Capitalized action labels. Unlike DanhSachTen they start with a capital, so they read as
        /// a standalone word or the start of a sentence.
        /// </summary>
        public class NhatKyHanhDong
        {
            public const string CAPNHAT = "Cập nhật";
            public const string CHOTHANHTOAN = "Chờ thanh toán";
            public const string DANGNHAP = "Đăng nhập";
            public const string DANGXUAT = "Đăng xuất";
            public const string DONGBO = "Đồng bộ";
            public const string EXPORT = "Xuất Excel";
            public const string GUI = "Gửi";
            public const string HOANTHANH = "Hoàn thành";
            public const string HUYPHATHANH = "Hủy phát hành";
            public const string HUYPHEDUYET = "Hủy phê duyệt";
            public const string IMPORT = "Nhập Excel";
            public const string KETHUA = "Kế thừa";
            public const string KIEMTRA = "Kiểm tra";
            public const string LOCK = "Khóa/mở";
            public const string PHATHANH = "Phát hành";
            public const string PHEDUYET = "Phê duyệt";
            public const string PHUCHOI = "Phục hồi";
            public const string RESET = "Reset mật khẩu";
            public const string SAOLUU = "Sao lưu";
            public const string SUA = "Sửa";
            public const string TAOMAU = "Tạo mẫu";
            public const string TAOMOI = "Tạo mới";
            public const string XEM = "Xem";
            public const string XOA = "Xóa";
        }
        /// <summary>
        /// Several members share a name with a DanhSachTen member but hold a different, capitalized
        /// and often longer text, for example BANGGIA, so the class must be named. NHOM and
        /// NHOMNGUOIDUNG hold identical text.
        /// </summary>
        public class NhatKyThongTin
        {
            public const string BANGGIA = "Danh mục bảng giá";
            public const string BANGGIACT = "Danh mục bảng giá chi tiết";
            public const string BENHAN = "Bệnh án";
            public const string PHIEUTHEODOI = "Phiếu theo dõi";
            public const string PHIEUCHAMSOC = "Phiếu chăm sóc";
            public const string PHIEUSOKET = "Phiếu sơ kết";
            public const string PHIEUKHAMCHUYENKHOA = "Phiếu khám chuyên khoa";
            public const string PHIEUDIEUTRI = "Phiếu điều trị";
            public const string PHIEUTRUYENDICH = "Phiếu truyền dịch";
            public const string BENHVIEN = "Danh mục bệnh viện";
            public const string BIENLAI = "Biên lai";
            public const string CAPNHAT_THONGTIN_NGUOIDUNG = "Thông tin cá nhân người dùng";
            public const string CAUHINHBENHVIEN = "Cấu hình bệnh viện";
            public const string CAUHINHPHANHE = "Cấu hình phân hệ";
            public const string CAUHINHPHANHE_EMAIL = "Cấu hình thư điện tử";
            public const string CHUCDANH = "Danh mục chức danh trong tổ chức";
            public const string CHUCNANG = "Danh mục chức năng hệ thống";
            public const string CHUCVU = "Danh mục chức vụ trong bệnh viện";
            public const string CHUYENKHOA_BENHAN = "Chuyển khoa cho bệnh án";
            public const string DANTOC = "Danh mục dân tộc";
            public const string DATABASE = "Cơ sở dữ liệu hệ thống";
            public const string DICHVU = "Danh mục dịch vụ";
            public const string DICHVUGIA = "Danh mục giá dịch vụ";
            public const string DM_BENHAN = "Danh mục bệnh án";
            public const string DOIMATKHAU = "Mật khẩu người dùng";
            public const string DOITUONG = "Danh mục đối tượng";
            public const string DOITUONGCRM = "Danh mục đối tượng CRM";
            public const string DUOC = "Danh mục dược";
            public const string DUOCGIA = "Danh mục giá dược";
            public const string DUONGDUNG = "Danh mục các loại đường dùng";
            public const string DVT = "Danh mục đơn vị tính";
            public const string FORM = "Danh mục form";
            public const string GIUONGBENH = "Danh mục giường bệnh";
            public const string GIUONGBENH_BENHAN = "Giường điều trị cho bệnh án";
            public const string GIUONGBENHGIA = "Danh mục giá giường bệnh";
            public const string HANGSX = "Danh mục hãng sản xuất";
            public const string HOATCHAT = "Danh mục hoạt chất";
            public const string ICD10 = "Danh mục ICD10";
            public const string ICD10CHUONG = "Danh mục chương ICD10";
            public const string ICD10NHOM = "Danh mục nhóm ICD10";
            public const string KHACHHANG = "Khách hàng";
            public const string SUKIEN = "Sự kiện";
            public const string THETINDUNG = "Thẻ tín dụng";
            public const string NGUOITHAN = "Người thân";
            public const string KHAIBAODUDAUKY = "Khai báo ngày dư đầu kỳ";
            public const string KHOAPHONG = "Danh mục khoa phòng";
            public const string KHOAPHONGBENHAN = "Cấp bệnh án cho khoa";
            public const string KHOAPHONGNHOMDV = "Cấp nhóm dịch vụ cho khoa";
            public const string KHODUOC = "Danh mục kho dược";
            public const string KHUVUC = "Danh mục khu vực";
            public const string LINHTHUOC = "Lĩnh thuốc";
            public const string LOAIDUOC = "Danh mục loại dược";
            public const string LOAIDV = "Danh mục loại dịch vụ";
            public const string LOAILYDO = "Danh mục loại lý do";
            public const string LOGIN = "Vào hệ thống";
            public const string LOGOUT = "Ra khỏi hệ thống";
            public const string LYDO = "Danh mục lý do khám bệnh";
            public const string NGHENGHIEP = "Danh mục nghề nghiệp";
            public const string NGONNGU = "Danh mục ngôn ngữ";
            public const string TIEUCHI = "Danh mục tiêu chí";
            public const string QUANHE = "Danh mục quan hệ";
            public const string NGUOIDUNG = "Người sử dụng";
            public const string NHANVIEN = "Danh sách nhân viên";
            public const string NHATKY = "Nhật ký hệ thống";
            public const string NHOM = "Nhóm người dùng";
            public const string NHOMBAOCAO = "Cấu hình nhóm báo cáo";
            public const string NHOMDUOC = "Danh mục nhóm dược";
            public const string NHOMDV = "Danh mục nhóm dịch vụ";
            public const string NHOMNGUOIDUNG = "Nhóm người dùng";
            public const string NHOMNGUOIDUNGCHUCNANG = "Nhóm người dùng chức năng";
            public const string NXCHUNGTU = "Nhập xuất chứng từ";
            public const string NXCHUNGTUCT = "Nhập xuất chứng từ chi tiết";
            public const string NXKHO = "Nhập xuất kho";
            public const string PHIEUXUATCHUYEN = "Phiếu xuất chuyển";            
            public const string PHIEUXUATTRA = "Phiếu xuất trả";
            public const string PHIEUXUATSUDUNG = "Phiếu xuất sử dụng";
            public const string PHIEUXUATTIEUHAO = "Phiếu xuất tiêu hao";
            public const string PHIEUXUATKHAC = "Phiếu xuất khác";
            public const string PHIEUXUATBANLE = "Phiếu xuất bán lẻ";
            public const string PHANHE = "Danh mục phân hệ hệ thống";
            public const string PHIEUDIEUTRICHITIET = "Phiếu điều trị chi tiết";
            public const string QUOCTICH = "Danh mục quốc tịch";
            public const string SOKHAMBENH = "Danh mục số khám bệnh";
            public const string SYNCH = "Dữ liệu với Server";
            public const string TEST = "Liên kết với Server";
            public const string TUYENKB = "Danh mục tuyến khám bệnh";
            public const string XUATNHAPTHUOC = "Xuất thuốc";
            public const string XUATNHAPTHUOCCT = "Xuất nhập thuốc chi tiết";
            public const string XUATTHUOCBN = "Xuất thuốc bệnh nhân";
            public const string XUATTHUOCBNCT = "Xuất thuốc bệnh nhân chi tiết";
            public const string YCLINHTHUOC = "Yêu cầu lĩnh thuốc";
            public const string DUOCDUDAUKY = "Dược dư đầu kỳ";
            public const string DUOCDUDAUKYCT = "Dược dư đầu kỳ chi tiết";
            public const string TEMPLATEDUOC = "Template dược";
            public const string DVCHUYENDOI = "Đơn vị chuyển đổi";
            public const string NGUONGCANHBAODUOC = "Ngưỡng cảnh báo dược";
        }
        public class LOAIBIENLAI
        {
            public const int THANHTOAN = 1;
        }
        /// <summary>
        /// User account messages are complete sentences with no placeholders. ACOUNT_LOGIN is a
        /// lowercase fragment for insertion into another text.
        /// </summary>
        public class NguoiDung
        {
            public const string ACCOUNT_EMPTY = "Không có người dùng nào trong hệ thống.";
            public const string ACCOUNT_LOCK = "Người dùng đang bị khóa.";
            public const string ACCOUNT_INCORRECT = "Tên đăng nhập hoặc mật khẩu sai.";
            public const string ACCOUNT_NOT_APPLICATION = "Tài khoản của bạn không có quyền sử dụng trong ứng dụng này.";
            public const string ACOUNT_LOGIN = "đăng nhập";
            /// <summary>
            /// A .NET regular expression anchored by ^ and $. It needs at least one character
            /// before @, then a domain of letters, digits, dots or hyphens, then a final dot
            /// followed by one of the listed top-level names or any two letters. An unlisted name
            /// of three or more letters fails the whole match. The listed names are lowercase, so
            /// uppercase forms of them fail unless RegexOptions.IgnoreCase is passed.
            /// </summary>
            public const string PATH_EMAIL = "^[-a-zA-Z0-9_a_zA_Z0_9][-.a-zA-Z0-9_.\r\na_zA_Z0_9]*@[-.a-zA-Z0-9]+(\\.[-.a-zA-Z0-9]+)*\\.(com|edu|info|gov|int|mil|net|org|biz|name|museum|coop|aero|pro|tv|[a-zA-Z]{2})$";
        }
        /// <summary>
        /// Int codes 1 to 4, each followed by its ...View text. These are ints, so they can't be
        /// compared directly with the string codes used elsewhere.
        /// </summary>
        public class HinhThucThanhToan
        {
            public const int TienMat = 1;
            public const string TienMatView = "Tiền mặt";
            public const int NganHang = 2;
            public const string NganHangView = "Ngân hàng";
            public const int ThanhToanSau = 3;
            public const string ThanhToanSauView = "Thanh toán sau";
            public const int ChiPhi = 4;
            public const string ChiPhiView = "Chi phí";
        }
        /// <summary>
        /// HoatDong "1" and KhongHoatDong "0" hold the same values as Status.Activate and
        /// Status.Deactivate, with a display text for each.
        /// </summary>
        public class TrangThai
        {
            public const string HoatDong = "1";
            public const string HoatDongView = "Hoạt động";
            public const string KhongHoatDong = "0";
            public const string KhongHoatDongView = "Không hoạt động";
        }
        /// <summary>
        /// The values are not contiguous and not in declaration order: 1, 6, 2, 7, 5. Compare
        /// against these names rather than assuming a dense range or using the value as an array
        /// index.
        /// </summary>
        public class TrangThaiBienLai
        {
            public const int TaoMoi = 1;
            public const string TaoMoiView = "Tạo mới";            
            public const int DaChuyen = 6;
            public const string DaChuyenView = "Đã chuyển";
            public const int DaThanhToan = 2;
            public const string DaThanhToanView = "Đã thanh toán";
            public const int DaHuy = 7;
            public const string DaHuyView = "Đã hủy";
            public const int ChuaThanhToan = 5;
            public const string ChuaThanhToanView = "Chưa thanh toán";
        }
        /// <summary>
        /// Codes 1 to 4 in order. TaoMoi is 1 here and in TrangThaiBienLai, but 2 means a different
        /// state in each class.
        /// </summary>
        public class TrangThaiDongBoBienLai
        {
            public const int TaoMoi = 1;
            public const string TaoMoiView = "Tạo mới";
            public const int ChoGui = 2;
            public const string ChoGuiView = "Chờ gửi";
            public const int DaGui = 3;
            public const string DaGuiView = "Đã gửi";
            public const int DaDongBo = 4;
            public const string DaDongBoView = "Đã đồng bộ"; 
        }
        /// <summary>
        /// Con 1, Het 2 and DaXuatKho 3, each followed by its display text.
        /// </summary>
        public class TrangThaiMatHang
        {
            public const int Con = 1;
            public const string ConView = "Còn";
            public const int Het = 2;
            public const string HetView = "Hết";
            public const int DaXuatKho = 3;
            public const string DaXuatKhoView = "Đã xuất kho";
        }
        /// <summary>
        /// Nhap and Xuat equal LoaiNhapXuat.NHAPKHO and XUATKHO. Kho adds a third value, 3.
        /// </summary>
        public class LoaiNguonNx
        {
            public const int Nhap = 1;
            public const string NhapView = "Nhập";
            public const int Xuat = 2;
            public const string XuatView = "Xuất";
            public const int Kho = 3;
            public const string KhoView = "Kho";
        }
        /// <summary>
        /// Uses 1 and 2 rather than a bool, so 0 or any other stored value matches neither member.
        /// </summary>
        public class DvQuyDoiNguoc
        {
            public const int QuyDoiNguoc = 1;
            public const int KhongQuyDoiNguoc = 2;
        }
        /// <summary>
        /// DonViDon 1 and DonViTongHop 2. As with DvQuyDoiNguoc, 0 matches neither member.
        /// </summary>
        public class KieuDvCd
        {
            public const int DonViDon = 1;
            public const int DonViTongHop = 2;
        }
        /// <summary>
        /// Each member is a System.Windows.Forms.Keys value. TOHOP is the Control modifier and
        /// combines with a key code by bitwise OR. For example, Keys.Control | Keys.L is what
        /// KeyEventArgs.KeyData holds when both are pressed, while KeyCode alone drops the
        /// modifier.
        /// </summary>
        public class PhimTat
        {
            public const Keys BAOCAO = Keys.B;
            public const Keys CHON = Keys.Space;
            public const Keys COPY = Keys.R;
            /// <summary>
            /// Keys.Return and Keys.Enter are the same enum value, so this matches the Enter key
            /// under either name.
            /// </summary>
            public const Keys Enter = Keys.Return;
            public const Keys EX = Keys.E;
            public const Keys IM = Keys.I;
            public const Keys Menu = Keys.M;
            public const Keys LIST = Keys.D;
            public const Keys LUU = Keys.L;
            public const Keys RESET = Keys.N;
            public const Keys SELECT = Keys.H;
            public const Keys SELECT_ALL = Keys.A;
            public const Keys SUA = Keys.S;
            public const Keys TAOMOI = Keys.M;
            public const Keys THOAT = Keys.T;
            public const Keys TIMKIEM = Keys.K;
            public const Keys TOHOP = Keys.Control;
            public const Keys XOA = Keys.W;
        }
        /// <summary>
        /// Three report-parameter texts. Each ends with the same word as the matching TieuChi
        /// member.
        /// </summary>
        public class ThamSoBaoCao
        {
            public const string BaoCaoTheoViTri = "Báo cáo theo vị trí";
            public const string BaoCaoTheoNhanVien = "Báo cáo theo thu ngân";
            public const string BaoCaoTheoDichVu = "Báo cáo theo dịch vụ";
        }
        /// <summary>
        /// ViTri holds the same text as DanhSachTen.VITRI. They are separate constants.
        /// </summary>
        public class TieuChi
        {
            public const string ViTri = "Vị trí";
            public const string NhanVien = "Nhân viên";
            public const string DichVu = "Dịch vụ";
        }
        /// <summary>
        /// Int constants in which NO is 1 and OK is 0. They are not bool, so a condition must
        /// compare with these names rather than treat the value as true or false.
        /// </summary>
        public class ReadOnly
        {
            public const int NO = 1;
            public const int OK = 0;
        }
        /// <summary>
        /// Most texts are complete sentences. LAMGIDO_BANGGIA_FAIL, LAMGIDO_BANGGIA_SUCCESS,
        /// SEARCH_FAIL, CHECK_BANGGIA, CHECK_DVSYNC and KHONGDUSOLUONG contain {0} and need
        /// String.Format with one argument. Shown unformatted, they display the braces literally.
        /// </summary>
        public class Result
        {
            public const string DELETE_FAIL = "Xóa thông tin trong cơ sở dữ liệu thất bại.";
            public const string DELETE_SUCCESS = "Xóa thông tin trong cơ sở dữ liệu thành công.";
            public const string UPDATE_FAIL = "Cập nhật thông tin trong cơ sở dữ liệu thất bại.";
            public const string UPDATE_SUCCESS = "Cập nhật thông tin trong cơ sở dữ liệu thành công.";
            public const string LOAD_FAIL = "Tải thông tin trong cơ sở dữ liệu thất bại.";
            public const string LOAD_SUCCESS = "Tải thông tin trong cơ sở dữ liệu thành công.";
            public const string EXPORT_FAIL = "Lưu thông tin hệ thống ra Excel thất bại.";
            public const string EXPORT_SUCCESS = "Lưu thông tin hệ thống ra Excel thành công.";
            public const string FAIL = "Lưu thông tin vào cơ sở dữ liệu thất bại.";
            public const string HUY_FAIL = "Hủy thông tin thất bại.";
            public const string HUY_SUCCESS = "Hủy thông tin trong cơ sở dữ liệu thành công.";
            public const string IMPORT_FAIL = "Định dạng file Excel sai, quá trình nhập thông tin hệ thống từ Excel thất bại.";
            public const string IMPORT_SUCCESS = "Nhập thông tin hệ thống từ Excel thành công.";
            public const string LAMGIDO_BANGGIA_FAIL = "{0} bảng giá chi tiết cho bảng giá thất bại.";
            public const string LAMGIDO_BANGGIA_SUCCESS = "{0} bảng giá chi tiết cho bảng giá thành công.";
            public const string RESTART_APPLICATION = "Thông tin cấu hình đã được lưu, để sử dụng những thông số cấu hình bạn vui lòng ĐĂNG XUẤT/ĐĂNG NHẬP lại ứng dụng.";
            /// <summary>
            /// The escaped quotes put the formatted {0} value between double quotes in the message.
            /// </summary>
            public const string SEARCH_FAIL = "Đoạn dữ liệu dưới đây không chứa từ \"{0}\".";
            public const string FILLTER_FAIL = "Không có kết quả phù hợp với điều kiện lọc";
            public const string SUCCESS = "Lưu thông tin vào cơ sở dữ liệu thành công.";
            public const string PRINTSUCCESS = "In thành công.";
            public const string TAOBANGGIASUCCESS = "Tạo bảng giá thành công.";
            public const string CHECK_BANGGIA = "Không có bảng giá nào ở trạng thái {0}.";
            public const string CHECK_GIADV = "Không có giá cho dịch vụ của bạn.";
            public const string CHECK_UPDATEDVTG = "Dịch vụ theo thời gian không thể cập nhật.";
            public const string CHECK_DVSYNC = "Dịch vụ {0} được đồng bộ không thể xóa.";
            public const string CHONDV = "Vui lòng chọn dịch vụ.";
            public const string THANHTOAN_SUCCESS = "Thanh toán thành công.";
            public const string CHECKDV_FAIL = "Không có dịch vụ nào để thanh toán.";
            public const string HETHANG = "Không có hàng trong kho.";
            public const string KHONGDUSOLUONG = "Số lượng {0} trong kho không đủ.";
            public const string TINHTIENTHATBAI = "Tính tiền thất bại.";
            public const string THANHTOANTHATBAI = "Thanh toán thất bại.";
        }
        /// <summary>
        /// Templates use {0}, {1} and sometimes {2}. String.Format throws FormatException when
        /// fewer arguments are given than the highest index needs, and ignores extra ones.
        /// REQUIRE_CAUHHINH_PHANHE and REQUIRE_NGAYDUDAUKY_EXIST have no placeholder but end with a
        /// space, so further text is appended by concatenation.
        /// </summary>
        public class Require
        {
            public const string BANPHAINHAP_GIATRI_VAO = "Bạn phải nhập giá trị vào {0}.";
            public const string CONFIRM_DELETE = "Bạn có chắc chắn muốn xóa các {0} đang chọn ?";
            public const string CONFIRM_DEL = "Bạn có chắc chắn muốn xóa {0}?";
            public const string CONFIRM_PRINT = "Bạn muốn in {0}?";
            public const string CONFIRM_UPDATE = "Bạn có chắc chắn muốn cập nhật {0}?";
            public const string CONFIRM_EXPORT = "Bạn có chắc chắn muốn lưu danh mục {0} ra Excel ?";
            public const string CONFIRM_HUY = "Bạn có chắc chắn muốn hủy điều trị các {0} đang chọn ?";
            /// <summary>
            /// Needs two arguments: {0} opens the sentence and {1} follows the second word.
            /// </summary>
            public const string CONFIRM_KHAIBAODUDAUKY = "{0} đã {1}. Bạn có muốn khai báo lại ?";
            public const string CONFIRM_INSERT = "Bạn muốn tạo {0} ?";
            public const string DANGBIKHOA_VUILONGLIENHE = "{0} của bạn đang bị khóa vui lòng liên hệ với quản trị hệ thống.";
            public const string EXITED_MA = "Mã {0} đã tồn tại trong hệ thống.";
            public const string EXITED = "{0} đã tồn tại trong hệ thống.";
            public const string NOTEXITED_ITEM = "{0} không tồn tại trong hệ thống.";
            public const string ITEMS_EMPTY = "Không có {0} nào.";
            public const string DATACONFLICK = "Đang có xung đột dữ liệu. Vui lòng chờ trong giây lát!";
            public const string ITEMS_NOT_FORMAT = "{0} không đúng định dạng.";
            public const string ITEMS_NULL = "Không có {0} nào hợp lệ.";
            public const string KHONGCO_TRONGHETHONG = "Không có {0} nào trong hệ thống.";
            public const string PHAICHON_DE = "Bạn phải chọn {0} để {1}";
            public const string PHAICHON_DEGAN = "Bạn phải chọn {0} để gán {1}";
            public const string PHAILONHON_HOACBANG_KITU = "{0} phải lớn hơn hoặc bằng {1} kí tự.";
            /// <summary>
            /// {0} appears twice, and String.Format inserts the same first argument at both places.
            /// </summary>
            public const string PHAINHAPVAP_KHONGCHINHXAC = "Bạn phải nhập vào {0} hoặc {0} không chính xác.";
            public const string VALIDATEGREATOREQUAL = "{0} phải lớn hơn hoặc bằng {1}, bạn vui lòng chọn lại.";
            public const string VALIDATEGREAT = "{0} phải lớn hơn {1}, bạn vui lòng chọn lại.";
            public const string REQUIRE_CAUHHINH_PHANHE = "Bạn chưa cấu hình phân hệ ";
            public const string REQUIRE_DENY_DELETE = "Không thể xóa {0}";
            public const string REQUIRE_DENY_EDIT = "Không thể sửa {0}";
            public const string REQUIRE_DENY_SELECT = "Không thể chọn {0}";
            public const string REQUIRE_FUNCTION_SELECT = "Bạn phải chọn kiểu thao tác.";
            public const string REQUIRE_INPUT = "Bạn phải nhập {0}.";
            public const string REQUIRE_INPUT_WRONG = "{0} không hợp lệ.";
            public const string REQUIRE_MA = "Bạn phải nhập vào mã {0}.";
            public const string REQUIRE_MAXLENGTH = "Giá trị {0} phải nhỏ hơn {1} kí tự.";
            public const string REQUIRE_NGAYDUDAUKY_EXIST = "Khoa này đã được khai báo ngày dư đầu kỳ ";
            public const string REQUIRE_SELECT = "Bạn phải chọn {0}.";
            public const string REQUIRE_SELECT_VITRI = "Bạn phải chọn {0} để {1}.";
            public const string REQUIRE_SELECT_DELETE = "Bạn phải chọn {0} để xóa.";
            public const string REQUIRE_SELECT_UPDATE = "Bạn phải chọn {0} để cập nhật.";
            public const string REQUIRE_SELECT_HUY = "Bạn phải chọn {0} để hủy.";
            public const string REQUIRE_SELECT_ONE = "Bạn chỉ được chọn một {0}.";
            public const string REQUIRE_SELECT_ONE_GAN_CHUC_NANG = "Bạn chỉ được chọn MỘT {0} để gán chức năng.";
            public const string REQUIRE_SELECT_ONE_GAN_NHOM_QUYEN = "Bạn chỉ được chọn MỘT {0} để gán nhóm sử dụng.";
            public const string REQUIRE_SELECT_ONE_PHATHANH = "Bạn chỉ được chọn MỘT {0} để phát hành.";
            public const string REQUIRE_SELECT_ONE_SUA = "Bạn chỉ được chọn MỘT {0} để sửa.";
            public const string REQUIRE_SELECT_ONE_XEM_CHITIET = "Bạn chỉ được chọn MỘT {0} để xem chi tiết.";
            public const string REQUIRE_SELECT_PHATHANH = "Bạn phải chọn {0} để phát hành.";
            public const string REQUIRE_SELECT_SUA = "Bạn phải chọn {0} để sửa.";
            public const string REQUIRE_SELECT_WRONG = "{0} không đúng.";
            public const string REQUIRE_SELECT_XEM_CHITIET = "Bạn phải chọn {0} để xem chi tiết.";
            /// <summary>
            /// REQUIRE_TEN and REQUIRE_TILE hold identical text, so either gives the same message.
            /// </summary>
            public const string REQUIRE_TEN = "Bạn phải nhập giá trị vào tên {0}.";
            public const string REQUIRE_TILE = "Bạn phải nhập giá trị vào tên {0}.";
            public const string REQUIRE_TIGIA = "Bạn phải nhập giá trị vào tỉ giá {0}.";
            public const string REQUIRE_NOTEQUAL = "{0} và {1} phải khác nhau.";
            public const string REQUIRE_MOTTRONGHAi = "Bạn phải chọn {0} hoặc {1}.";
            /// <summary>
            /// The only template here using three placeholders. It needs three arguments, or
            /// String.Format throws.
            /// </summary>
            public const string REQUIRE_HANHDONG = "{0} phải {1} để {2}";
            public const string REQUIRE_NUMBERONLY = "{0} phải số.";
            public const string REQUIRE_DONVIGOC = "Đơn vị gốc đã tồn tại , bạn muốn thay đổi đơn vị gốc ?.";
        }
        /// <summary>
        /// Password-change messages with no placeholders, shown as is.
        /// </summary>
        public class Password
        {
            public const string CHANGE_PASS_FAIL = "Thay đổi mật khẩu mới thất baị.";
            public const string CHANGE_PASS_SUCCESS = "Thay đổi mật khẩu mới thành công.";
            public const string REQUIRE_OLD_PASS_INCORRECT = "Mật khẩu hiện tại không đúng, vui lòng nhập lại.";
            public const string REQUIRE_PASS_REPASS_NOTCORRECT = "Mật khẩu mới và xác nhận mật khẩu mới không đồng nhất.";
            public const string REQUIRED_PASS_REPASS_NOTCORRECT = "Mật khẩu và xác nhận mật khẩu không đồng nhất.";
        }
        /// <summary>
        /// SQL templates filled by String.Format. In the two session queries, {0} sits inside
        /// single quotes and is compared with username, while {1} is inserted raw after a final
        /// AND. {1} must therefore be a complete SQL predicate; left empty, the WHERE clause ends
        /// in a dangling AND. v$session, v$locked_object and dba_objects are Oracle views joined on
        /// session id and object id, so a row appears only for sessions holding a lock on an
        /// object.
        /// </summary>
        public class QueryOracle
        {
            /// <summary>
            /// serial# is returned under the alias serialid, and DISTINCT removes the duplicates
            /// produced when one session locks several objects.
            /// </summary>
            public const string SqlCheckSession = "SELECT DISTINCT sid, serial# serialid from v$session a, dba_objects b, v$locked_object c where a.sid = c.session_id and b.object_id = c.object_id and username = '{0}' and {1}";
            /// <summary>
            /// Same joins as SqlCheckSession, but it keeps only rows whose BLOCKING_SESSION is set
            /// and returns that session with seconds_in_wait.
            /// </summary>
            public const string SqlCheckLockTable = "SELECT DISTINCT BLOCKING_SESSION, seconds_in_wait from v$session a, dba_objects b, v$locked_object c where a.sid = c.session_id and b.object_id = c.object_id and BLOCKING_SESSION is not null and username = '{0}' and {1}";
            /// <summary>
            /// Oracle to_date with a month-first mask and a 24-hour clock. {0} must be laid out as
            /// two-digit month, day, four-digit year, then hours 00 to 23, minutes and seconds. The
            /// .NET format MM/dd/yyyy HH:mm:ss with the invariant culture produces that layout.
            /// Text made with DateTimeDefault is day first, so it would be read with month and day
            /// swapped or rejected.
            /// </summary>
            public const string FormatDateToInsertToDataBase = "to_date('{0}','MM/DD/YYYY HH24:MI:SS')";
            /// <summary>
            /// Date-only mask, month first. to_date then sets the time to midnight, so comparisons
            /// against stored times include the whole day only with care.
            /// </summary>
            public const string FormatShortDateToInsertToDataBase = "to_date('{0}','MM/DD/YYYY')";
        }
        /// <summary>
        /// Each role name is paired with an int id from 1 to 3. ADMINISTRATOR has the same text as
        /// AdminObject.TENDAYDU.
        /// </summary>
        public class NVTL
        {
            public const string ADMINISTRATOR = "Quản trị hệ thống";
            public const int ADMINISTRATOR_INT = 1;
            public const string QUANLYBANHANG = "Quản lý bán hàng";
            public const int QUANLYBANHANG_INT = 2;
            public const string QUANLYKHO = "Quản lý kho";
            public const int QUANLYKHO_INT = 3;
        }
        /// <summary>
        /// Int ids 1 to 27, consecutive, each followed by a CultureName field. CultureNameTv and
        /// CultureNameTa hold standard .NET culture names that CultureInfo accepts.
        /// </summary>
        public class Language
        {
            public const int TiengViet = 1;
            public const string CultureNameTv = "vi-VN";
            public const int TiengAnh = 2;
            public const string CultureNameTa = "en-US";
            public const int French = 3;
            public const string CultureNameFrench = "";
            public const int German = 4;
            public const string CultureNameGerman = "";
            public const int Spanish = 5;
            public const string CultureNameSpanish = "";
            public const int Portuguese = 6;
            public const string CultureNamePortuguese = "";
            public const int Taiwan = 7;
            public const string CultureNameTaiwan = "";
            public const int Korean = 8;
            public const string CultureNameKorean = "";
            public const int Japanese = 9;
            public const string CultureNameJapanese = "";
            public const int Arabic_Oman = 10;
            public const string CultureNameArabic_Oman = "";
            public const int Catalan = 11;
            public const string CultureNameCatalan = "";
            public const int Chinese_PRC = 12;
            public const string CultureNameChinese_PRC = "";
            public const int French_Canadian = 13;
            public const string CultureNameFrench_Canadian = "";
            public const int Hebrew = 14;
            public const string CultureNameHebrew = "";
            public const int Italian = 15;
            public const string CultureNameItalian = "";
            public const int Lithuanian = 16;
            public const string CultureNameLithuanian = "";
            public const int Polish = 17;
            public const string CultureNamePolish = "";
            public const int Russian = 18;
            public const string CultureNameRussian = "";
            public const int Spanish_Modern = 19;
            public const string CultureNameSpanish_Modern = "";
            public const int Swedish = 20;
            public const string CultureNameSwedish = "";
            public const int Thai = 21;
            public const string CultureNameThai = "";
            public const int Turkish = 22;
            public const string CultureNameTurkish = "";
            public const int Ukrainian = 23;
            public const string CultureNameUkrainian = "";
            public const int Dutch = 24;
            public const string CultureNameDutch = "";
            public const int Papiamento = 25;
            public const string CultureNamePapiamento = "";
            public const int Sranan_Tongo = 26;
            public const string CultureNameSranan_Tongo = "";
            public const int Bahasa_Malaysia = 27;
            public const string CultureNameBahasa_Malaysia = "";
        }
    }
}
