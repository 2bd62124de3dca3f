-- Dữ liệu ban đầu: ngôn ngữ, tài khoản quản trị (admin / admin123), menu quản trị và quyền của admin.
INSERT INTO "LANGUAGE_REF" ("id", "image", "active", "isdefault") VALUES (1, 'Images/vi.png', 1, 1), (2, 'Images/en.png', 1, 0), (3, 'Images/zh.png', 1, 0);
INSERT INTO "LANGUAGE_VALUE" ("languageid", "languagecode", "name", "short_name", "default_url", "type") VALUES
  (1, 1, 'Tiếng Việt', 'vi-VN', '/Home/vi_VN', 1),
  (1, 2, 'Vietnamese', 'vi-VN', '/Home/vi_VN', 1),
  (1, 3, '越南语', 'vi-VN', '/Home/vi_VN', 1),
  (2, 1, 'Tiếng Anh', 'en-US', '/Home/en_US', 1),
  (2, 2, 'English', 'en-US', '/Home/en_US', 1),
  (2, 3, '英语', 'en-US', '/Home/en_US', 1),
  (3, 1, 'Tiếng Trung', 'zh-CN', '/Home/zh_CN', 1),
  (3, 2, 'Chinese', 'zh-CN', '/Home/zh_CN', 1),
  (3, 3, '中文', 'zh-CN', '/Home/zh_CN', 1);
INSERT INTO "RelaxManagerMember" ("id", "name", "image", "gender", "tel", "degree", "ministry", "hometown", "email", "identification", "salaryratio", "salary", "allowance", "birthday", "datebegin", "dateend", "active") VALUES
  (1, 'Quản trị', '', 1, '', '', 'Quản trị', '', 'admin@relax.vn', 0, 0, 0, 0, '1990-01-01', '2013-01-01', '2099-01-01', 1);
INSERT INTO "RelaxLogin" ("id", "username", "password", "memberid", "Staffid", "role", "active") VALUES (1, 'admin', 'M81T2Hd8h/VJlJCJWRnpqg==', NULL, 1, 1, 1);
INSERT INTO "MENU_REF" ("id", "parent", "link", "target", "ord", "active", "type", "categoryid") VALUES
  (1, NULL, 'Admin/Category.aspx', '_self', 1, 1, 2, 0),
  (2, NULL, 'Admin/Type.aspx', '_self', 2, 1, 2, 0),
  (3, NULL, 'Admin/Menu.aspx', '_self', 3, 1, 2, 0),
  (4, NULL, 'Admin/Advertise.aspx', '_self', 4, 1, 2, 0),
  (5, NULL, 'Admin/Contact.aspx', '_self', 5, 1, 2, 0),
  (6, NULL, 'Admin/Staff.aspx', '_self', 6, 1, 2, 0),
  (7, NULL, 'Admin/ManagerUser.aspx', '_self', 7, 1, 2, 0),
  (8, NULL, 'Admin/RageComic.aspx', '_self', 8, 1, 2, 0),
  (9, NULL, 'Admin/PostPhoto.aspx', '_self', 9, 1, 2, 0),
  (10, NULL, 'Admin/PostVideo.aspx', '_self', 10, 1, 2, 0),
  (11, NULL, 'Admin/PostConfide.aspx', '_self', 11, 1, 2, 0),
  (12, NULL, 'Admin/PostPhotoAdmin.aspx', '_self', 12, 1, 2, 0),
  (13, NULL, 'Admin/PostVideoAdmin.aspx', '_self', 13, 1, 2, 0),
  (14, NULL, 'Admin/PostConfideAdmin.aspx', '_self', 14, 1, 2, 0),
  (15, NULL, 'Admin/BrowerPhoto.aspx', '_self', 15, 1, 2, 0),
  (16, NULL, 'Admin/BrowerVideo.aspx', '_self', 16, 1, 2, 0),
  (17, NULL, 'Admin/BrowerConfide.aspx', '_self', 17, 1, 2, 0),
  (18, NULL, 'Admin/BrowerPhotoAdmin.aspx', '_self', 18, 1, 2, 0),
  (19, NULL, 'Admin/BrowerVideoAdmin.aspx', '_self', 19, 1, 2, 0),
  (20, NULL, 'Admin/BrowerConfideAdmin.aspx', '_self', 20, 1, 2, 0),
  (21, NULL, 'Admin/ExportLink.aspx', '_self', 21, 1, 2, 0);
INSERT INTO "MENU_VALUE" ("menuid", "languagecode", "name", "tag", "keyword", "decription") VALUES
  (1, 1, 'Thể loại', 'category', '', ''),
  (2, 1, 'Kiểu', 'type', '', ''),
  (3, 1, 'Menu', 'menu', '', ''),
  (4, 1, 'Quảng cáo', 'advertise', '', ''),
  (5, 1, 'Liên hệ', 'contact', '', ''),
  (6, 1, 'Nhân viên', 'staff', '', ''),
  (7, 1, 'Phân quyền', 'manageruser', '', ''),
  (8, 1, 'Ảnh chế', 'ragecomic', '', ''),
  (9, 1, 'Đăng ảnh', 'postphoto', '', ''),
  (10, 1, 'Đăng video', 'postvideo', '', ''),
  (11, 1, 'Đăng tin', 'postconfide', '', ''),
  (12, 1, 'Ảnh nhân viên đăng', 'postphotoadmin', '', ''),
  (13, 1, 'Video nhân viên đăng', 'postvideoadmin', '', ''),
  (14, 1, 'Tin nhân viên đăng', 'postconfideadmin', '', ''),
  (15, 1, 'Duyệt ảnh', 'browerphoto', '', ''),
  (16, 1, 'Duyệt video', 'browervideo', '', ''),
  (17, 1, 'Duyệt tin', 'browerconfide', '', ''),
  (18, 1, 'Ảnh đã duyệt', 'browerphotoadmin', '', ''),
  (19, 1, 'Video đã duyệt', 'browervideoadmin', '', ''),
  (20, 1, 'Tin đã duyệt', 'browerconfideadmin', '', ''),
  (21, 1, 'Xuất link', 'exportlink', '', '');
INSERT INTO "RelaxMenu_ManagerMember" ("managermemberId", "menuId", "active") VALUES
  (1, 1, 1),
  (1, 2, 1),
  (1, 3, 1),
  (1, 4, 1),
  (1, 5, 1),
  (1, 6, 1),
  (1, 7, 1),
  (1, 8, 1),
  (1, 9, 1),
  (1, 10, 1),
  (1, 11, 1),
  (1, 12, 1),
  (1, 13, 1),
  (1, 14, 1),
  (1, 15, 1),
  (1, 16, 1),
  (1, 17, 1),
  (1, 18, 1),
  (1, 19, 1),
  (1, 20, 1),
  (1, 21, 1);
SELECT setval(pg_get_serial_sequence('"LANGUAGE_REF"', 'id'), (SELECT max("id") FROM "LANGUAGE_REF"));
SELECT setval(pg_get_serial_sequence('"RelaxManagerMember"', 'id'), (SELECT max("id") FROM "RelaxManagerMember"));
SELECT setval(pg_get_serial_sequence('"RelaxLogin"', 'id'), (SELECT max("id") FROM "RelaxLogin"));
SELECT setval(pg_get_serial_sequence('"MENU_REF"', 'id'), (SELECT max("id") FROM "MENU_REF"));
