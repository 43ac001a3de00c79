-- A few rows so that a start shows something. Login: admin / admin.
INSERT INTO dmdvcs VALUES ('CTY1', 'Công ty 1'), ('CTY2', 'Công ty 2');
INSERT INTO dmkh VALUES ('KH01', 'Khách hàng An Phát'), ('KH02', 'Khách hàng Bình Minh'), ('KH03', 'Khách hàng Cửu Long');
INSERT INTO dmdvt VALUES ('CAI', 'Cái'), ('KG', 'Kilogram');
INSERT INTO dmbp VALUES ('BP01', 'Phân xưởng 1');
INSERT INTO dmvt (ma_vt, ten_vt, dvt) VALUES ('SP01', 'Bàn gỗ', 'CAI'), ('SP02', 'Ghế gỗ', 'CAI'), ('NVL01', 'Gỗ thông', 'KG'), ('NVL02', 'Đinh', 'KG');
INSERT INTO dmbom VALUES ('SP01', 'NVL01', 1), ('SP01', 'NVL02', 1), ('SP02', 'NVL01', 2);
INSERT INTO dmttct VALUES ('PD1', '0', 'Lập chứng từ', 'Draft'), ('PD1', '2', 'Chờ duyệt', 'Waiting'),
    ('PD1', '3', 'Đã duyệt', 'Approved'), ('PD1', '6', 'Đã đóng', 'Closed');
INSERT INTO dmmagd VALUES ('PD1', '1', 'Sản xuất theo đơn hàng', 'Make to order'), ('PD1', '2', 'Sản xuất dự trữ', 'Make to stock');
INSERT INTO userinfo (user_name, password, ma_dvcs) VALUES ('admin', md5('admin'), 'CTY1');
INSERT INTO sysmessage VALUES ('Mfctpd1app', '001', 'Lọc lệnh sản xuất', 'Filter production orders');
INSERT INTO sysoptions VALUES ('M_END_PROC', 'Đã thực hiện xong!', 'Done!');
INSERT INTO sysgrid VALUES ('Mfctpd1app', 'app_yn', 'Chọn', 'Tick', 40), ('Mfctpd1app', 'so_ct', 'Số LSX', 'Order no', 80),
    ('Mfctpd1app', 'ngay_ct', 'Ngày', 'Date', 80), ('Mfctpd1app', 'ten_gd', 'Loại', 'Type', 150),
    ('Mfctpd1app', 'ten_kh', 'Khách hàng', 'Customer', 160), ('Mfctpd1app', 'ma_vt', 'Mã vt', 'Item', 70),
    ('Mfctpd1app', 'ten_vt', 'Tên vật tư', 'Item name', 150), ('Mfctpd1app', 'ten_dvt', 'Đvt', 'Unit', 60),
    ('Mfctpd1app', 'so_luong', 'Số lượng', 'Quantity', 70), ('Mfctpd1app', 'sl_duyet', 'SL duyệt', 'Approved qty', 80),
    ('Mfctpd1app', 'sl_sp', 'SL sp', 'Product qty', 60), ('Mfctpd1app', 'ten_bp', 'Bộ phận', 'Department', 120),
    ('Mfctpd1app', 'status', 'Trạng thái', 'Status', 60);
INSERT INTO ph87 (stt_rec, ma_dvcs, ma_gd, so_ct, ngay_ct, ma_kh, ma_vt, dvt, ma_bp, so_luong, lenh_sx_ecn_yn) VALUES
    ('PD1000001', 'CTY1', '1', 'LSX001', '2026-12-01', 'KH01', 'SP01', 'CAI', 'BP01', 10, 0),
    ('PD1000002', 'CTY1', '2', 'LSX002', '2026-12-03', 'KH02', 'SP02', 'CAI', 'BP01', 20, 0),
    ('PD1000003', 'CTY1', '1', 'LSX003', '2026-12-05', 'KH03', 'SP01', 'CAI', 'BP01', 5, 1),
    ('PD1000004', 'CTY2', '1', 'LSX004', '2026-12-07', 'KH01', 'SP02', 'CAI', 'BP01', 8, 0);
INSERT INTO ct87sp VALUES ('PD1000001', 1, 'SP01', 'CAI', 10, 10), ('PD1000001', 2, 'SP02', 'CAI', 4, 4),
    ('PD1000002', 1, 'SP02', 'CAI', 20, 20), ('PD1000003', 1, 'SP01', 'CAI', 5, 5), ('PD1000004', 1, 'SP02', 'CAI', 8, 8);
INSERT INTO nchistory (stt_rec) VALUES ('PD1000001'), ('PD1000002');
